/*
 * An NPC's missions, whether one is accepted, and actualMission, an index into missions.
 */
using UnityEngine;
using System;

namespace NauticalLife {
    [Serializable]
    public class NPC {
        public Sprite sprite;
        public MissionAttrs[] missions;
        public bool accept;
        public int actualMission;
    }
}
