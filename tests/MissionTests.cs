/*
 * Drives the mission dialog through one NPC with four missions, one per task kind: a list of
 * monsters to catch, a minimum size, a special monster and a plain text task. Build wires the
 * data, screen and dialog before Play so their startup sees every field. The tests then open the
 * screen, press dialog buttons and check which views show, how the NPC's mission index and accept
 * flag move, when a mission counts as done, and what the shop pays.
 */
using GooglePlayGames;
using NauticalLife;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MissionTests : Scene {
    MonsterValues[] monsters;
    GameObject mapButtons;
    MissionScreen screen;
    DialogNPC dialog;
    RewardScreen rewardWindow;
    Sprite npcSprite = Sprite("sailor", 1, 1);

    void Build() {
        MonsterAttrs attrs = Add<MonsterAttrs>();
        attrs.monstersAttrs = monsters = new[] {
            new MonsterValues { name = "sardine", sprite = Sprite("sardine", 1, 1) },
            new MonsterValues { name = "tuna", sprite = Sprite("tuna", 1, 1) },
            new MonsterValues { name = "goldfish", sprite = Sprite("goldfish", 1, 1) },
        };
        MapScreen map = Add<MapScreen>();
        mapButtons = map.buttons = Child(map);
        // Missions are taken in order by the NPC's mission index; a reward with coin set shows the
        // gem sprite and one without shows money, and nameText and text hold keys that the dialog
        // shows as resolved strings such as "Fresh sardines".
        Add<NPCS>().npcs = new[] { new NPC { sprite = npcSprite, missions = new[] {
            new MissionAttrs { nameText = "catch_name", text = "catch_text", reward = { value = 30, coin = true },
                monsters = new[] { new MissionMonsterAttr { name = "sardine", quantity = 5 }, new MissionMonsterAttr { name = "tuna", quantity = 1 } } },
            new MissionAttrs { nameText = "size_name", text = "size_text", reward = { value = 5000 },
                monsters = new[] { new MissionMonsterAttr { name = "tuna", quantity = 1, minSize = 2.5f } } },
            new MissionAttrs { nameText = "special_name", text = "special_text", specialMonster = "goldfish", specialMonsterName = "Golden fish" },
            new MissionAttrs { nameText = "visit_name", text = "visit_text", descText = "visit_desc" },
        } } };
        screen = Add<MissionScreen>();
        screen.screen = Child(screen);
        screen.screen.SetActive(false);
        DialogNPC d = dialog = screen.dialog = Add<DialogNPC>(screen.screen.transform);
        d.image = Add<Image>(d);
        d.missionNameText = Add<Text>(d);
        d.missionText = Add<Text>(d);
        d.missionNormalView = Child(d);
        d.missionAcceptView = Child(d);
        d.missionEndView = Child(d);
        d.taskMonstersView = Child(d);
        d.taskSizeView = Child(d);
        d.missionTaskSizeImage = Add<Image>(d);
        d.missionTaskSizeText = Add<Text>(d);
        d.taskSpecialView = Child(d);
        d.missionTaskSpecialImage = Add<Image>(d);
        d.missionTaskSpecialText = Add<Text>(d);
        d.taskTextView = Child(d);
        d.missionTaskText = Add<Text>(d);
        // The dialog's reward is the reward window's own component, so the offer and the payout
        // share one value text and icon.
        rewardWindow = RewardWindow();
        d.reward = rewardWindow.reward;
        d.monsterBase = Add<MissionMonster>(d);
        d.monsterBase.image = Add<Image>(d.monsterBase);
        d.monsterBase.quantityText = Add<Text>(d.monsterBase);
        Play();
    }

    /// <summary>
    /// Compares the four task views' activeSelf in the fixed order monster list, size, special,
    /// text; exactly the flags passed must be on.
    /// </summary>
    void AssertTask(bool monsterList, bool size, bool special, bool text) {
        Assert.Equal(new[] { monsterList, size, special, text },
            new[] { dialog.taskMonstersView.activeSelf, dialog.taskSizeView.activeSelf, dialog.taskSpecialView.activeSelf, dialog.taskTextView.activeSelf });
    }

    void AssertView(bool offer, bool inProgress, bool end) {
        Assert.Equal(new[] { offer, inProgress, end },
            new[] { dialog.missionNormalView.activeSelf, dialog.missionAcceptView.activeSelf, dialog.missionEndView.activeSelf });
    }

    [Fact]
    public void OfferShowsTheMissionOfEachTaskKind() {
        Build();
        // Opening hides the map buttons and offers the first mission: one row per required
        // monster, the tuna row reading "x1", and 30 shown with the gem icon.
        screen.open(0);
        Assert.False(mapButtons.activeSelf);
        Assert.Same(npcSprite, dialog.image.sprite);
        Assert.Equal("Fresh sardines", dialog.missionNameText.text);
        Assert.Equal("Bring me 5 sardines: 4 for the market and one for my cat.", dialog.missionText.text);
        AssertTask(true, false, false, false);
        AssertView(true, false, false);
        Assert.Equal(2, dialog.taskMonstersView.transform.childCount);
        MissionMonster tuna = dialog.taskMonstersView.transform.GetChild(1).GetComponent<MissionMonster>();
        Assert.Same(monsters[1].sprite, tuna.image.sprite);
        Assert.Equal("x1", tuna.quantityText.text);
        Assert.Equal("30", dialog.reward.valueText.text);
        Assert.Equal("gem", dialog.reward.icon.sprite.name);

        // Refusing returns to the map and moves to the next mission, so the following opens walk
        // through the size, special and text tasks.
        dialog.refuse();
        Assert.True(mapButtons.activeSelf);
        screen.open(0);
        Assert.Equal("They say no tuna here grows past 2.5m. Prove them wrong.", dialog.missionText.text);
        AssertTask(false, true, false, false);
        Assert.Same(monsters[1].sprite, dialog.missionTaskSizeImage.sprite);
        Assert.Equal("Size:\n> 2.5m", dialog.missionTaskSizeText.text);
        Assert.Equal("money", dialog.reward.icon.sprite.name);

        dialog.refuse();
        screen.open(0);
        AssertTask(false, false, true, false);
        Assert.Same(monsters[2].sprite, dialog.missionTaskSpecialImage.sprite);
        Assert.Equal("Golden fish", dialog.missionTaskSpecialText.text);

        dialog.refuse();
        screen.open(0);
        AssertTask(false, false, false, true);
        Assert.Equal("Visit the lighthouse.", dialog.missionTaskText.text);

        dialog.refuse();
        // After the fourth refusal the index wraps to the first mission, and the list still holds
        // two rows, so rows from the earlier open are not left behind.
        screen.open(0);
        Assert.Equal("Fresh sardines", dialog.missionNameText.text);
        Assert.Equal(2, dialog.taskMonstersView.transform.childCount);
    }

    [Fact]
    public void AcceptRefuseGiveUpAndEndCloseTheScreen() {
        Build();
        NPC npc = NPCS.instance.npcs[0];
        screen.open(0);
        // Accepting closes the screen, brings back the map buttons and sets the accept flag;
        // reopening shows the in-progress view with "(in progress)" after the name.
        dialog.accept();
        Assert.False(screen.screen.activeSelf);
        Assert.True(mapButtons.activeSelf);
        Assert.True(Globals.npcs.npcs[0].accept);
        screen.open(0);
        Assert.Equal("Fresh sardines (in progress)", dialog.missionNameText.text);
        AssertView(false, true, false);
        // end only closes the screen and keeps the mission accepted; giveUp clears the flag and
        // moves the index from 0 to 1, and refusing then moves it to 2.
        dialog.end();
        Assert.False(screen.screen.activeSelf);
        Assert.True(npc.accept);
        screen.open(0);
        dialog.giveUp();
        Assert.False(npc.accept);
        Assert.Equal(1, npc.actualMission);
        screen.open(0);
        dialog.refuse();
        Assert.Equal(2, npc.actualMission);
        Assert.True(mapButtons.activeSelf);
    }

    [Fact]
    public void CompletingAValidMissionPaysItsRewardAndMovesOn() {
        Build();
        // These are added after Play, under an already active root, so they start at once; one
        // frame passes before signing in.
        Msg();
        Add<SocialController>();
        Add<ShopController>();
        Frames(1);
        PlayGamesPlatform.Instance.signedIn = true;
        NPC npc = Globals.npcs.npcs[0];
        npc.accept = true;
        monsters[0].quantity = 5;
        monsters[1].quantity = 1;
        screen.open(0);
        AssertView(false, false, true);
        // With 5 sardines and 1 tuna held, completing pays 30 into "Gems", shows it in the reward
        // window, clears accept, moves to mission 1 and closes the screen, and no Play Games event
        // is counted.
        dialog.complete();
        Assert.True(rewardWindow.window.activeSelf);
        Assert.Equal("You earned", rewardWindow.titleText.text);
        Assert.Equal("30", rewardWindow.reward.valueText.text);
        Assert.Equal(30, SecurePrefs.instance.getInt("Gems"));
        Assert.False(npc.accept);
        Assert.Equal(1, npc.actualMission);
        Assert.False(screen.screen.activeSelf);
        Assert.Empty(PlayGamesPlatform.Instance.Events.counts);
    }

    [Fact]
    public void MissionIsValidOnceAcceptedWithItsTaskDone() {
        Build();
        monsters[0].quantity = 5;
        monsters[1].quantity = 1;
        // valid needs the accept flag and the task met: 5 sardines and 1 tuna pass only once
        // accepted, and 4 sardines fail.
        Assert.False(Globals.npcs.valid(0));
        NPCS.instance.npcs[0].accept = true;
        Assert.True(Globals.npcs.valid(0));
        monsters[0].quantity = 4;
        Assert.False(Globals.npcs.valid(0));
        // anotherMission moves to the size task while accept stays set; a maxSize of 2.4 fails the
        // 2.5 minimum and exactly 2.5 passes, so the bound is inclusive. The special task then
        // passes once one goldfish is held.
        Globals.npcs.anotherMission(0);
        monsters[1].maxSize = 2.4f;
        Assert.False(Globals.npcs.valid(0));
        monsters[1].maxSize = 2.5f;
        Assert.True(Globals.npcs.valid(0));
        Globals.npcs.anotherMission(0);
        Assert.False(Globals.npcs.valid(0));
        monsters[2].quantity = 1;
        Assert.True(Globals.npcs.valid(0));
    }

    [Fact]
    public void PurchasesAddGemsAndMoneyOnlyWhenPaid() {
        MsgManager msg = Msg();
        RewardScreen window = RewardWindow();
        ShopController shop = Add<ShopController>();
        Add<SocialController>();
        Play();
        // Before the first frame the store is not ready, so buying shows a message and the price
        // reads "Store not available".
        shop.BuyProductID("25_gems");
        Assert.Equal("The store is not available yet", msg.text.text);
        Assert.Equal("Store not available", shop.getPrice("25_gems"));
        Frames(1);
        // After one frame the store exists but does not pay, so a purchase fails as declined and
        // an unknown id is refused, adding no gems and showing no reward window.
        StoreController store = StoreController.current;
        store.products.WithID("25_gems").metadata.localizedPriceString = "0,99 €";
        Assert.Equal("0,99 €", shop.getPrice("25_gems"));
        shop.BuyProductID("25_gems");
        Assert.Equal("Purchase failed, PaymentDeclined", msg.text.text);
        shop.BuyProductID("treasure_map");
        Assert.Equal("This product is not available", msg.text.text);
        Assert.Equal(0, SecurePrefs.instance.getInt("Gems"));
        Assert.False(window.window.activeSelf);

        // Once the store pays, gems add up to 25 + 100 + 500 + 999 = 1624 and money to 20000 +
        // 300000 = 320000, and the reward window is left showing the last purchase.
        store.pays = true;
        foreach (string id in new[] { "25_gems", "100_gems", "500_gems", "999_gems", "20000_money", "300000_money" }) {
            shop.BuyProductID(id);
        }
        Assert.Equal(1624, SecurePrefs.instance.getInt("Gems"));
        Assert.Equal(320000, SecurePrefs.instance.getInt("Money"));
        Assert.True(window.window.activeSelf);
        Assert.Equal("300000", window.reward.valueText.text);
        Assert.False(shop.RestorePurchases());
    }
}
