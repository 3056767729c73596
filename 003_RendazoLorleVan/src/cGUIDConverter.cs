using System;
using System.ComponentModel;

namespace Rendazo.LorleVan
{
    /// <summary>
    /// Expands a cGUID into its sub-properties in a property grid; only the CanConvertTo check is
    /// changed.
    /// </summary>
    public class cGUIDConverter : ExpandableObjectConverter
    {
        // this converter is passive implemented
        // it only shows the dependent objects of the cGUID
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(cGUID))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
    }
}
