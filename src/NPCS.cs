using UnityEngine;

namespace NauticalLife {
    /// <summary>
    /// The NPCs that give missions. Globals.npcs is this same instance, so both are indexed alike.
    /// </summary>
    public class NPCS : MonoBehaviour {

        public static NPCS instance;

        public NPC[] npcs;

        void Awake() {
            instance = this;
        }

        public MissionAttrs getMission(int i) {
            return npcs[i].missions[npcs[i].actualMission];
        }

        /// <summary>
        /// The mission is accepted and each listed monster is held in its quantity, or for a size task caught at
        /// least minSize long, and the special monster is held.
        /// </summary>
        public bool valid(int i) {
            MissionAttrs m = getMission(i);
            if (!npcs[i].accept) return false;
            foreach (MissionMonsterAttr a in m.monsters) {
                MonsterValues v = MonsterAttrs.get(a.name);
                if (a.minSize > 0 ? v.maxSize < a.minSize : v.quantity < a.quantity) return false;
            }
            return string.IsNullOrEmpty(m.specialMonster) || MonsterAttrs.get(m.specialMonster).quantity > 0;
        }

        public void process(int i) {
            getMission(i).reward.process();
            npcs[i].accept = false;
            anotherMission(i);
        }

        /// <summary>
        /// Moves the NPC on to its next mission, and after the last to the first.
        /// </summary>
        public void anotherMission(int i) {
            npcs[i].actualMission = (npcs[i].actualMission + 1) % npcs[i].missions.Length;
        }
    }
}
