using System;
using System.ComponentModel;

namespace Rendazo.LorleVan
{
    /// <summary>
    /// Expands a cSWID into its sub-properties in a property grid; only the CanConvertTo check is
    /// changed.
    /// </summary>
    public class cSWIDConverter : ExpandableObjectConverter
    {
        // this converter is passive implemented
        // it only shows the dependent objects of the cSWID
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(cSWID))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
    }
}
