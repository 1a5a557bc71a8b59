/*
 * Fills a mission dialog for one NPC and handles the player's answer. build reads the NPC's sprite
 * and accept flag, fills the texts and shows one task view. show then picks the panel for the
 * stored NPC, so build must run first. The answer handlers log an analytics event, change the
 * NPC's state in Globals.npcs and close the screen.
 */
using NauticalLife;
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class DialogNPC : MonoBehaviour {

    public Image image;
    public Text missionNameText;
    public Text missionText;

    [Space]
    public GameObject missionNormalView;
    public GameObject missionAcceptView;
    public GameObject missionEndView;
    [Space]
    public GameObject taskMonstersView;
    public GameObject taskSizeView;
    public Image missionTaskSizeImage;
    public Text missionTaskSizeText;
    public GameObject taskSpecialView;
    public Image missionTaskSpecialImage;
    public Text missionTaskSpecialText;
    public GameObject taskTextView;
    public Text missionTaskText;
    [Space]
    public Reward reward;

    public MissionMonster monsterBase;

    /// <summary>
    /// NPC index from the last build call; show and the answer handlers read it.
    /// </summary>
    private int npc;

	public void build(MissionAttrs m, int i) {
        image.sprite = NPCS.instance.npcs[i].sprite;

        if (!NPCS.instance.npcs[i].accept) {
            missionNameText.text = TextLang.get("Quests", ':', m.nameText);
        } else {
            missionNameText.text = TextLang.get("Quests", ':', m.nameText) + " (" + TextLang.get("in_progress") + ")";
        }
        missionText.text = processText(m, TextLang.get("Quests", ':', m.text));

        // If the first monster's minSize is zero or less, the task is a list of monsters; if it is
        // above zero, the task is a size goal for that first monster.
        if (m.monsters.Length > 0 && m.monsters[0].minSize <= 0) {
            // DestroyImmediate removes the child at once, so childCount drops and the loop ends; a
            // deferred Destroy would leave the count unchanged inside this loop.
            while (taskMonstersView.transform.childCount > 0) {
                DestroyImmediate(taskMonstersView.transform.GetChild(0).gameObject);
            }

            foreach (MissionMonsterAttr t in m.monsters) {
                GameObject o = GameObject.Instantiate(monsterBase.gameObject);
                o.transform.SetParent(taskMonstersView.transform, true);
                o.transform.localScale = Vector3.one;
                o.GetComponent<MissionMonster>().set(t);
            }
        } else if (m.monsters.Length > 0 && m.monsters[0].minSize > 0) {
            missionTaskSizeImage.sprite = MonsterAttrs.get(m.monsters[0].name).sprite;
            // Example: minSize 2.36 shows as "> 2.4m" under the localized size label.
            missionTaskSizeText.text = TextLang.get("size") + ":\n> " + m.monsters[0].minSize.ToString("F1") + "m";
        } else if (!string.IsNullOrEmpty(m.specialMonster)) {
            missionTaskSpecialImage.sprite = MonsterAttrs.get(m.specialMonster).sprite;
            missionTaskSpecialText.text = m.specialMonsterName;
        } else {
            missionTaskText.text = processText(m, TextLang.get("Quests", ':', m.descText));
        }

        // These flags repeat the branch conditions above; the plain text view shows only when none
        // of the others is active.
        taskMonstersView.SetActive(m.monsters.Length > 0 && m.monsters[0].minSize <= 0);
        taskSizeView.SetActive(m.monsters.Length > 0 && m.monsters[0].minSize > 0);
        taskSpecialView.SetActive(!string.IsNullOrEmpty(m.specialMonster));
        taskTextView.SetActive(!taskMonstersView.activeSelf && !taskSizeView.activeSelf && !taskSpecialView.activeSelf);

        reward.build(m.reward);
        npc = i;
	}

    /// <summary>
    /// Expands tokens made of % plus s, q or l plus a monster index: s gives minSize with one
    /// decimal and an m, q gives quantity, and l gives quantity minus one. Example: with
    /// monsters[1].quantity 5, "%q1 left, %l1 more" becomes "5 left, 4 more". Each index must name
    /// an entry of m.monsters.
    /// </summary>
    string processText(MissionAttrs m, string text) {
        if (string.IsNullOrEmpty(text)) {
            return text;
        }

        foreach (Match match in Regex.Matches(text, @"%([sql])(\d+)")) {
            int id = int.Parse(match.Groups[2].Value);
            if (match.Groups[1].Value.Equals("s")) {
                text = text.Replace(match.Groups[0].Value, m.monsters[id].minSize.ToString("F1") + "m");
            } else if (match.Groups[1].Value.Equals("q")) {
                text = text.Replace(match.Groups[0].Value, m.monsters[id].quantity.ToString());
            } else if (match.Groups[1].Value.Equals("l")) {
                text = text.Replace(match.Groups[0].Value, (m.monsters[id].quantity - 1).ToString());
            }
        }
        return text;
    }

    public void show() {
        // The end panel shows whenever valid(npc) is true; otherwise the accept flag chooses
        // between the offer panel and the in-progress panel.
        missionNormalView.SetActive(!Globals.npcs.valid(npc) && !Globals.npcs.npcs[npc].accept);
        missionAcceptView.SetActive(!Globals.npcs.valid(npc) && Globals.npcs.npcs[npc].accept);
        missionEndView.SetActive(Globals.npcs.valid(npc));
    }

    void hide() {
        MissionScreen.hide();
    }

    public void accept() {
        // Indices are logged one-based, so npc 0 with actualMission 2 logs "NPC 1, mission=3".
        Analytics.LogEvent("Missions", "Accept, NPC " + (npc + 1) + ", mission=" + (Globals.npcs.npcs[npc].actualMission + 1), 1);
        Globals.npcs.npcs[npc].accept = true;
        hide();
    }

    public void complete() {
        // The reward and the logged mission index are read before Globals.npcs.process runs for
        // this NPC.
        MissionRewardAttr reward = Globals.npcs.getMission(npc).reward;
        RewardScreen.show(TextLang.get("earned"), reward, Color.black, Color.black);
        Analytics.LogEvent("Missions", "Completed, NPC " + (npc + 1) + ", mission=" + (Globals.npcs.npcs[npc].actualMission + 1), 1);

        SocialController.instance.sendEvent("PLAY_GAMES_EVENT_MISSION_COMPLETED", 1);
        // A positive reward is reported as coins or as a value, depending on its coin flag; a zero
        // reward sends neither event.
        if (reward.value > 0 && !reward.coin) {
            SocialController.instance.sendEvent("PLAY_GAMES_EVENT_REWARD_VALUE", (uint)reward.value);
        }
        if (reward.value > 0 && reward.coin) {
            SocialController.instance.sendEvent("PLAY_GAMES_EVENT_REWARD_COINS", (uint)reward.value);
        }

        Globals.npcs.process(npc);
        hide();
    }

    public void refuse() {
        Analytics.LogEvent("Missions", "Refuse, NPC " + (npc + 1) + ", mission=" + (Globals.npcs.npcs[npc].actualMission + 1), 1);
        Globals.npcs.anotherMission(npc);
        hide();
    }

    public void giveUp() {
        Analytics.LogEvent("Missions", "Give up, NPC " + (npc + 1) + ", mission=" + (Globals.npcs.npcs[npc].actualMission + 1), 1);
        Globals.npcs.npcs[npc].accept = false;
        Globals.npcs.anotherMission(npc);
        hide();
    }

    public void end() {
        hide();
    }

    /// <summary>
    /// The map buttons stay hidden while the dialog is enabled.
    /// </summary>
    void OnEnable() {
        MapScreen.hideButtons();
    }

    void OnDisable() {
        MapScreen.showButtons();
    }
}
