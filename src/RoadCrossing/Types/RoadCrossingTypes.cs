/*
 * Serializable data records set in the inspector for lanes, dropped objects, powerups, shop items
 * and touch actions, with no behaviour of their own.
 */
using System;
using UnityEngine;

namespace RoadCrossing.Types
{
    [Serializable]
    public class Lane
    {
        public Transform laneObject;
        public int laneChance = 1;
        public float laneWidth = 1f;
        public float itemChance = 1f;
    }

    [Serializable]
    public class ObjectDrop
    {
        public Transform droppedObject;
        public int dropChance = 1;
    }

    [Serializable]
    public class Powerup
    {
        public Transform icon;

        /// <summary>
        /// Each function name is paired with one float parameter; the defaults name
        /// SetScoreMultiplier with 2 for the start calls and 1 for the end calls.
        /// </summary>
        public string startFunctionA = "SetScoreMultiplier";
        public float startParamaterA = 2;

        public string startFunctionB = "SetScoreMultiplier";
        public float startParamaterB = 2;

        public float duration = 10;

        public string endFunctionA = "SetScoreMultiplier";
        public float endParamaterA = 1;

        public string endFunctionB = "SetScoreMultiplier";
        public float endParamaterB = 1;

        /// <summary>
        /// As an internal field, durationMax is not serialized by Unity and does not appear in the
        /// inspector.
        /// </summary>
        internal float durationMax;
    }

    [Serializable]
    public class ShopItem
    {
        public Transform itemButton;
        public int lockState = 1;
        public int costToUnlock = 100;
        public string playerPrefsName = "FroggyUnlock";
    }

    [Serializable]
    public class TouchFunction
    {
        public float functionParameter;

        public string functionName = "CancelMove";
        public string targetTag = "Player";
    }
}
