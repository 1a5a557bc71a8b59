using System;

[Serializable]
public class MissionAttrs {
    // nameText, text and descText are keys into TextLang's "Quests" table.
    public string nameText;
    public string text;
    public string descText;
    public MissionMonsterAttr[] monsters = new MissionMonsterAttr[0];
    // A monster's name, and the name shown for it as it is.
    public string specialMonster;
    public string specialMonsterName;
    public MissionRewardAttr reward = new MissionRewardAttr();
}
