/*
 * Narrows an object's type descriptor to a filtered property list, so property-grid style
 * consumers see only Color, bool, int and PopupLocationType properties plus any in the HeartBeat
 * category.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace Quesadilla.Forms
{
    // Wraps any object to extract custom properties from the custom TypeDescriptor
    public class CustomPropertyExtractorWrapper : CustomTypeDescriptor
    {
        public object WrappedObject { get; private set; }

        /// <summary>
        /// The base descriptor comes from the object's own registered provider, so any custom
        /// descriptor supplied for it is used.
        /// </summary>
        public CustomPropertyExtractorWrapper(object o) : base(TypeDescriptor.GetProvider(o).GetTypeDescriptor(o))
        {
            WrappedObject = o;
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(new Attribute[0]);
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attributes argument is not passed on, so filtering depends only on property type
            // and category.
            return new PropertyDescriptorCollection(base.GetProperties().Cast<PropertyDescriptor>().Where(o => o.PropertyType == typeof(System.Drawing.Color) || o.PropertyType == typeof(bool) || o.PropertyType == typeof(int) || o.PropertyType == typeof(Classes.Configuration.PopupLocationType) || o.Category == "HeartBeat").ToArray());
        }
    }
}
