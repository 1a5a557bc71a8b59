/*
 * Checks shared services: the message window, stored prefs, music and sounds, the shop-menu hint,
 * social buttons, market prices and the Play Games layer. Several tests call Restart midway to
 * check that a value written in one session is read back in the next.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class SharedTests : Scene {
    [Fact]
    public void ComingSoonShowsItsTextInTheMessageWindow() {
        MsgManager msg = Msg();
        ComingSoon button = Add<ComingSoon>();
        Play();
        button.Press();
        Assert.True(msg.window.activeSelf && msg.okButton.activeSelf);
        Assert.Equal("Coming soon!", msg.text.text);
    }

    [Fact]
    public void PrefsSetWhileUploadIsOffAreStoredOnlyOnceItIsBackOn() {
        SecurePrefs.instance.disableUpload();
        SecurePrefs.instance.set("Gems", 5);
        Assert.Equal(5, SecurePrefs.instance.getInt("Gems"));
        // While upload is off the value is readable through SecurePrefs but not yet in
        // PlayerPrefs.
        Assert.Equal(0, PlayerPrefs.GetInt("Gems", 0));
        SecurePrefs.instance.enableUpload();
        SecurePrefs.instance.set("Money", 7.5f);
        // After the restart both values are read back, including the one set while upload was off.
        Restart();
        Assert.Equal(5, SecurePrefs.instance.getInt("Gems"));
        Assert.Equal(7.5f, SecurePrefs.instance.getFloat("Money", 0));
    }

    Sounds NewSounds() {
        Sounds sounds = Add<Sounds>();
        sounds.musicMixer = new AudioMixer();
        sounds.Button = Add<AudioSource>(sounds);
        sounds.BuySellSucess = Add<AudioSource>(sounds);
        sounds.BuySellFailed = Add<AudioSource>(sounds);
        Play();
        Frames(1);
        return sounds;
    }

    static float Volume(Sounds sounds) {
        float volume;
        Assert.True(sounds.musicMixer.GetFloat("Volume", out volume));
        return volume;
    }

    [Fact]
    public void MusicTurnedOffStaysOffAfterARestartAndSoundsPlay() {
        Sounds sounds = NewSounds();
        Assert.True(Sounds.getMusic());
        // Music on maps to 0 on the mixer and off to -80, and the setting is still off after the
        // restart.
        Assert.Equal(0, Volume(sounds));
        Sounds.setMusic(false);
        Assert.False(Sounds.getMusic());
        Assert.Equal(-80, Volume(sounds));
        Sounds.PlayButton();
        Sounds.PlayBuySellSucess();
        Sounds.PlayBuySellFailed();
        Assert.True(sounds.Button.isPlaying && sounds.BuySellSucess.isPlaying && sounds.BuySellFailed.isPlaying);

        Restart();
        sounds = NewSounds();
        Assert.False(Sounds.getMusic());
        Assert.Equal(-80, Volume(sounds));
    }

    [Fact]
    public void ShopMenuHintShowsOnceFromRankOneAndNotWhileViewing() {
        MsgGoManager hint = Add<MsgGoManager>();
        hint.text = Add<Text>(hint);
        hint.window = hint.text.gameObject;
        GameObject menu = Add<ShopMenuManager>().gameObject;
        menu.SetActive(false);
        Play();
        // A fixed seed makes the random chance of showing the hint repeat from run to run.
        UnityEngine.Random.InitState(1);
        // Toggles the menu 40 times and counts the toggles that set a hint text, clearing it after
        // each.
        int Opens() {
            int shown = 0;
            for (int i = 0; i < 40; i++) {
                menu.SetActive(true);
                menu.SetActive(false);
                if (hint.text.text != null) shown++;
                hint.text.text = null;
            }
            return shown;
        }
        Assert.Equal(0, Opens());
        Stars.instance.rank = 1;
        MultiplayerSocial.instance.view = true;
        Assert.Equal(0, Opens());
        MultiplayerSocial.instance.view = false;
        menu.SetActive(true);
        // With viewing off the hint may take several opens to appear, so the loop stops at the
        // first one, trying up to 40 times.
        for (int i = 0; i < 40 && hint.text.text == null; i++) {
            menu.SetActive(false);
            menu.SetActive(true);
        }
        Assert.Equal("Buy gems and money here to grow faster!", hint.text.text);
        // The pref records that the hint was shown, and later opens do not show it again.
        Assert.Equal(1, SecurePrefs.instance.getInt("ShopMenuHint"));
        Frames(150);
        Assert.True(hint.window.activeSelf);
        // At 0.02 s a frame the window is still up after 3 s and gone after 11 s.
        Frames(400);
        Assert.False(hint.window.activeSelf);
        hint.text.text = null;
        Assert.Equal(0, Opens());
    }

    [Fact]
    public void SocialButtonsGiveWayToAnOpenMenu() {
        SocialButtonsManager manager = Add<SocialButtonsManager>();
        manager.buttons = Child(manager);
        manager.menus = new[] { Child(manager), Child(manager) };
        Play();
        Assert.True(manager.buttons.activeSelf);
        Assert.False(manager.menus[0].activeSelf || manager.menus[1].activeSelf);
        manager.show(1);
        Frames(1);
        Assert.True(manager.menus[1].activeSelf);
        Assert.False(manager.buttons.activeSelf);
        // hide brings the buttons back at once, while a menu closed from outside is noticed on the
        // next frame.
        manager.hide(1);
        Assert.True(manager.buttons.activeSelf);
        manager.show(0);
        manager.menus[0].SetActive(false);
        Frames(1);
        Assert.True(manager.buttons.activeSelf);
    }

    MonsterValues[] Market(float autoVarInterval) {
        MonsterAttrs attrs = Add<MonsterAttrs>();
        // Each starting value is the rarity's value plus startValue: sardine 100 + 0 = 100,
        // mackerel 100 + 20 = 120, pearl 150, tuna 400, shark 400 + 100 = 500.
        attrs.monsterRarityAttrs = new[] { new MonsterRarityAttrs { value = 100 }, new MonsterRarityAttrs { value = 400 } };
        attrs.monstersAttrs = new[] {
            new MonsterValues { name = "sardine", rarity = 1, know = true, quantity = 5 },
            new MonsterValues { name = "mackerel", rarity = 1, startValue = 20, know = true },
            new MonsterValues { name = "pearl", rarity = 1, startValue = 50, fixedPrice = true },
            new MonsterValues { name = "tuna", rarity = 2, know = true },
            new MonsterValues { name = "shark", rarity = 2, startValue = 100, know = true },
        };
        Add<StockManager>().autoVarInterval = autoVarInterval;
        Play();
        Frames(1);
        return attrs.monstersAttrs;
    }

    [Fact]
    public void MarketMovesValueWithinEachRarityAndReadsItBackAfterARestart() {
        MonsterValues[] monsters = Market(0.1f);
        Assert.Equal(new[] { 100, 120, 150, 400, 500 }, monsters.Select(m => m.value));
        Frames(100);
        // Quitting saves each multiplier as "MF" plus its index: sardine and mackerel sum to 2,
        // the fixed-price pearl stays at 1, tuna and shark sum to 2, and every one lies in 0.5 to
        // 2.
        Application.Quit();
        float[] mult = Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetFloat("MF" + i, 0)).ToArray();
        Assert.NotEqual(1, mult[0]);
        Assert.Equal(2, mult[0] + mult[1], 3);
        Assert.Equal(1, mult[2]);
        Assert.Equal(2, mult[3] + mult[4], 3);
        Assert.All(mult, m => Assert.InRange(m, 0.5f, 2f));
        Assert.Equal(150, monsters[2].value);

        Restart();
        monsters = Market(0.1f);
        // After the restart each value is its base times the saved multiplier, rounded down, so a
        // multiplier of 0.75 turns 500 into 375.
        Assert.Equal(new[] { 100, 120, 150, 400, 500 }.Select((v, i) => Mathf.FloorToInt(v * mult[i])), monsters.Select(m => m.value));
        // With shark fixed, tuna, shark's only rarity-2 peer, is expected to keep its restored
        // value over 20 frames.
        monsters[4].fixedPrice = true;
        Frames(20);
        Assert.Equal(Mathf.FloorToInt(400 * mult[3]), monsters[3].value);
    }

    [Fact]
    public void SellingMovesValueToAnotherKnownMonsterAndViewingMovesNothing() {
        MonsterValues[] monsters = Market(1000);
        Frames(10);
        monsters[0].quantity = 2;
        Frames(10);
        // Dropping sardines from 5 to 2 sets their multiplier to 0.5 and mackerel's to 1.5: 100
        // becomes 50 and 120 becomes 180, keeping the sum of 2.
        Assert.Equal(new[] { 50, 180, 150, 400, 500 }, monsters.Select(m => m.value));

        // While viewing, selling mackerel changes no value.
        MultiplayerSocial.instance.view = true;
        monsters[1].quantity = 0;
        Frames(40);
        Assert.Equal(new[] { 50, 180, 150, 400, 500 }, monsters.Select(m => m.value));
    }

    MsgManager SocialScene() {
        MsgManager msg = Msg();
        Add<ShopController>();
        Add<SocialController>();
        Play();
        Frames(1);
        return msg;
    }

    [Fact]
    public void LicenceCheckRefusesWithoutSignInAndOkQuits() {
        bool quit = false;
        Application.quitting += () => quit = true;
        MsgManager msg = SocialScene();
        // Without sign-in the licence check fails at startup, is stored as 1 and shown as a
        // message; events sent afterwards are not counted even once signed in, and OK then quits
        // and hides the window.
        Assert.Equal(1, SecurePrefs.instance.getInt("LicenseCheckFailed"));
        Assert.Equal("License check failed!", msg.text.text);
        PlayGamesPlatform.Instance.signedIn = true;
        SocialController.instance.sendEvent("PLAY_GAMES_EVENT_MISSION_COMPLETED", 1);
        Assert.Empty(PlayGamesPlatform.Instance.Events.counts);
        msg.OK();
        Assert.True(quit);
        Assert.False(msg.window.activeSelf);
    }

    [Fact]
    public void SignedInPlayerHasScoresAchievementsAndEventsReported() {
        PlayGamesPlatform games = PlayGamesPlatform.Instance;
        games.signedIn = true;
        MsgManager msg = SocialScene();
        SocialController social = SocialController.instance;
        Assert.False(msg.window.activeSelf);
        social.PostScore(0, 100);
        social.UnlockAchievement(2);
        // Scores and achievements are sent on the next frame, not when called.
        Assert.Empty(games.scores);
        Frames(1);
        Assert.Equal(100, games.scores["CgkI952mk4oOEAIQBQ"]);
        Assert.Equal(100, games.progress["CgkI952mk4oOEAIQAQ"]);
        // A lower score does not replace the 100 already posted.
        social.PostScore(0, 50);
        Frames(1);
        Assert.Equal(100, games.scores["CgkI952mk4oOEAIQBQ"]);
        Assert.True(social.ShowLeaderboard() && social.ShowAchievements());
        // The achievement reads false in the session that unlocked it and true after a restart,
        // while achievement 0 stays false.
        Assert.False(social.getAchievement(2));
        social.sendEvent("PLAY_GAMES_EVENT_REWARD_VALUE", 2);
        social.sendEvent("PLAY_GAMES_EVENT_REWARD_VALUE", 3);
        Assert.Equal(5u, games.Events.counts["PLAY_GAMES_EVENT_REWARD_VALUE"]);

        Restart();
        SocialScene();
        Assert.True(SocialController.instance.getAchievement(2));
        Assert.False(SocialController.instance.getAchievement(0));
    }
}
