/*
 * Carries a PropertySpec and its value as event data; the spec is fixed at construction, while
 * handlers can replace the value through the setter.
 */
namespace WindowsFormsApplication1
{
    public class PropertySpecEventArgs : System.EventArgs
    {
        private PropertySpec property;
        private object val;

        public PropertySpecEventArgs(PropertySpec property, object val)
        {
            this.property = property;
            this.val = val;
        }

        public PropertySpec Property
        {
            get { return this.property; }
        }

        public object Value
        {
            get { return this.val; }
            set { this.val = value; }
        }
    }
}
