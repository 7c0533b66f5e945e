// Stand-in for Unity's LayerMask: a bit mask of layers, converted implicitly to and from int.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's LayerMask, this stub has no value property or NameToLayer lookup.
    /// </summary>
    [Serializable]
    public struct LayerMask
    {
        private int _mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask._mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask._mask = intVal;
            return mask;
        }

        public override bool Equals(object other)
        {
            return other is LayerMask && ((LayerMask)other)._mask == _mask;
        }

        public override int GetHashCode()
        {
            return _mask;
        }

        public override string ToString()
        {
            return _mask.ToString();
        }
    }
}
