/*
 * Lets a PropertyGrid show and edit named values that are not real properties. PropertyTable
 * stores the values in a hashtable keyed by name and, as a custom type descriptor, hands the grid
 * one SpecDescriptor per PropertySpec. The grid reads a row through the descriptor's GetValue,
 * which reads the table, and writes through SetValue, which calls ValueChanged. ValueChanged
 * stores the value and raises SetValue for the matching spec. A spec's category, description,
 * editor type and converter name become attributes on its descriptor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// One row of a PropertyTable: its name and type, and where given its category, description,
    /// editor and type converter.
    /// </summary>
    public class PropertySpec
    {
        public string Name;
        public Type Type;
        public string Category;
        public string Description;
        public object DefaultValue;
        /// <summary>
        /// This is a UITypeEditor type such as FlagsEditor; null keeps the grid's default editor
        /// for Type.
        /// </summary>
        public Type EditorType = null;
        /// <summary>
        /// Empty means no converter. Otherwise the name is passed to TypeConverterAttribute, which
        /// resolves it as a type name.
        /// </summary>
        public string TypeConverterName = "";

        public PropertySpec(string name, Type type, string category, string description, object defaultValue)
        {
            Name = name;
            Type = type;
            Category = category;
            Description = description;
            DefaultValue = defaultValue;
        }

        public PropertySpec(string name, Type type, string category, string description, object defaultValue, Type editorType, string typeConverterName)
            : this(name, type, category, description, defaultValue)
        {
            EditorType = editorType;
            TypeConverterName = typeConverterName;
        }
    }

    /// <summary>
    /// Values by name, shown by a PropertyGrid as one row per PropertySpec. Every write, from the
    /// grid or from a MyCollection whose selection changed, goes through ValueChanged and is
    /// handed to the SetValue handlers.
    /// </summary>
    public class PropertyTable : CustomTypeDescriptor
    {
        public delegate void ValueChangedFunction(string Name, object Value);

        public List<PropertySpec> Properties = new List<PropertySpec>();
        public event PropertySpecEventHandler SetValue;
        private Hashtable _Values = new Hashtable();

        public object this[string Name]
        {
            // A name that was never set reads as null, since Hashtable returns null for a missing
            // key.
            get { return _Values[Name]; }
            set { _Values[Name] = value; }
        }

        public void ValueChanged(string Name, object Value)
        {
            // The value is stored before any handler runs, so a handler reading the table sees it.
            // The event is raised once per spec with this name, and not at all when no spec
            // matches or no handler is attached.
            this[Name] = Value;
            foreach (PropertySpec ps in Properties)
                if (ps.Name == Name && SetValue != null) SetValue(this, new PropertySpecEventArgs(ps, Value));
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        /// <summary>
        /// The attribute filter is ignored; descriptors are built in the order of Properties.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
            foreach (PropertySpec ps in Properties) pdc.Add(new SpecDescriptor(this, ps));
            return pdc;
        }

        public override object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Returning the table makes it the component handed to each descriptor's GetValue and
            // SetValue.
            return this;
        }

        private class SpecDescriptor : PropertyDescriptor
        {
            private PropertyTable Table;
            private PropertySpec Spec;

            public SpecDescriptor(PropertyTable table, PropertySpec spec) : base(spec.Name, AttributesOf(spec))
            {
                Table = table;
                Spec = spec;
            }

            private static Attribute[] AttributesOf(PropertySpec spec)
            {
                List<Attribute> a = new List<Attribute>();
                if (spec.Category != null) a.Add(new CategoryAttribute(spec.Category));
                if (spec.Description != null) a.Add(new DescriptionAttribute(spec.Description));
                // UITypeEditor is the base type the grid asks for when it looks up a row's
                // drop-down or dialog editor.
                if (spec.EditorType != null) a.Add(new EditorAttribute(spec.EditorType, typeof(UITypeEditor)));
                if (!String.IsNullOrEmpty(spec.TypeConverterName)) a.Add(new TypeConverterAttribute(spec.TypeConverterName));
                return a.ToArray();
            }

            public override Type ComponentType { get { return typeof(PropertyTable); } }
            public override bool IsReadOnly { get { return false; } }
            public override Type PropertyType { get { return Spec.Type; } }
            /// <summary>
            /// Because no value can be reset, the grid offers no Reset for a row.
            /// </summary>
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override object GetValue(object component) { return Table[Spec.Name]; }
            public override void SetValue(object component, object value) { Table.ValueChanged(Spec.Name, value); }
            /// <summary>
            /// object.Equals handles null on either side. The grid shows a value that differs from
            /// DefaultValue in bold.
            /// </summary>
            public override bool ShouldSerializeValue(object component) { return !Equals(Table[Spec.Name], Spec.DefaultValue); }
        }
    }
}
