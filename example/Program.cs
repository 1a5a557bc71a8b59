// The host's part, which Unity plays for the game: builds the game's start-up objects as a scene would, sends them
// Awake, OnEnable and Start, runs five seconds of frames, then presses OK on the message window, which quits the
// game through Application.Quit. The game's log goes to standard output.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

GameObject scene = new GameObject("Scene");
scene.SetActive(false);

T Add<T>(string name, Component parent = null) where T : Component, new() {
    GameObject o = new GameObject(name);
    o.transform.SetParent((parent ?? scene.transform).transform, false);
    return o.AddComponent<T>();
}

MonsterAttrs monsters = Add<MonsterAttrs>("MonsterAttrs");
monsters.monsterRarityAttrs = new[] { new MonsterRarityAttrs { value = 100 }, new MonsterRarityAttrs { value = 400 } };
monsters.monstersAttrs = new[] {
    new MonsterValues { name = "Sardine", rarity = 1, startValue = 5, know = true },
    new MonsterValues { name = "Mackerel", rarity = 1, startValue = 20, know = true },
    new MonsterValues { name = "Tuna", rarity = 2, startValue = 50, know = true },
    new MonsterValues { name = "Swordfish", rarity = 2, startValue = 150, know = true },
};
Add<StockManager>("StockManager");
Add<ShopController>("ShopController");
Add<SocialController>("SocialController");

Sounds sounds = Add<Sounds>("Sounds");
sounds.musicMixer = new AudioMixer();
sounds.Button = Add<AudioSource>("Button", sounds);
sounds.BuySellSucess = Add<AudioSource>("BuySellSucess", sounds);
sounds.BuySellFailed = Add<AudioSource>("BuySellFailed", sounds);

MsgManager msg = Add<MsgManager>("MsgManager");
msg.text = Add<Text>("Text", msg);
msg.window = msg.text.gameObject;
msg.okButton = Add<Image>("OK", msg).gameObject;

scene.SetActive(true);
Application.quitting += () => Debug.Log("Quit");
for (int frame = 0; frame < 250; frame++) {
    Host.Frame(0.02f);
}
Debug.Log("Message window: " + (msg.window.activeSelf ? msg.text.text : "closed"));
msg.OK();
