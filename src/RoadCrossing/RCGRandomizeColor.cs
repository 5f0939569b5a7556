/*
 * Picks one random color from the list and applies that same color to the material of every
 * renderer on this object and its children.
 */
using System;
using UnityEngine;

namespace RoadCrossing
{
    public class RCGRandomizeColor : MonoBehaviour
    {
        public Color[] colorList;

        // Use this for initialization
        void Start()
        {
            // Integer Range excludes the maximum, so with three colors the index is 0, 1 or 2.
            int randomColor = Mathf.FloorToInt(UnityEngine.Random.Range(0, colorList.Length));
            Component[] childRenderers = GetComponentsInChildren(typeof(Renderer));

            foreach (Renderer childRenderer in childRenderers)
            {
                childRenderer.GetComponent<Renderer>().material.color = colorList[randomColor];
            }
        }
    }
}
