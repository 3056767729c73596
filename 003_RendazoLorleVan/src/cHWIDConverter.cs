using System;
using System.ComponentModel;

namespace Rendazo.LorleVan
{
    /// <summary>
    /// Expands a cHWID into its sub-properties in a property grid; only the CanConvertTo check is
    /// changed.
    /// </summary>
    public class cHWIDConverter : ExpandableObjectConverter
    {
        // this converter is passive implemented
        // it only shows the dependent objects of the cHWID
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(cHWID))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
    }
}
