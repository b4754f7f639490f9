/*
 * Plain data record pairing a position with an angle, index and flag.
 */
using UnityEngine;

namespace DynamicLight2D{
    public class verts  {
        public float angle { get; set; }
        public int location { get; set; }
        public Vector3 pos { get; set; }
        public bool endpoint { get; set; }
    }
}
