/*
 * Holds an axis type with a name, which starts empty rather than null.
 */
using System;
using UnityEngine;

namespace DALLERO.Input
{
    [Serializable]
    public class FAxisItem
    {
        public AxisType type;
        public string name = String.Empty;
    }
}
