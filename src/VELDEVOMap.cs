using System;
using System.Collections;
using System.Xml.Serialization;

namespace IANETExport
{
    /// <summary>
    /// Provides a lookup Hashtable into a VELDEVO xml tree of type VELDEVOElementType.
    /// </summary>
    internal sealed class VELDEVOMap : Hashtable
    {
        public VELDEVOMap(Object[] array)
        {
            // Every element must be a VELDEVOElementType. A duplicate ID makes Hashtable.Add
            // throw, and a null array throws on Length.
            for(int i=0; i<array.Length; i++)
                this.Add(((VELDEVOElementType) array[i]).ID, array[i]);
        }
    }
}
