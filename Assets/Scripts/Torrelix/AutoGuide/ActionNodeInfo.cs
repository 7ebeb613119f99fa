/*
 * Plain data record for one action node: id, position, type name and parameter values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Torrelix.AutoGuide {
    public class ActionNodeInfo {
        public int Id;
        public Vector2 Position;
        public string NodeType;
        public Dictionary<string, object> Parameter;
    }
}
