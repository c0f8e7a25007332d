/*
 * Lets a property grid show a list of CustomProperty items as if they were properties of one
 * object. The grid asks GetProperties for descriptors, and only visible items are wrapped, each in
 * a CustomPropertyDescriptor. The remaining descriptor members fall back to the default type
 * information for the collection.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace ESRI.ArcGIS.JTXExt
{
  /// <summary>
  /// The property grid's SelectedObject: a collection of CustomProperty that shows each visible one
  /// through a CustomPropertyDescriptor.
  /// </summary>
  public class JobExtendedProperties : CollectionBase, ICustomTypeDescriptor
  {
    public void Add(CustomProperty prop)
    {
      base.List.Add(prop);
    }

    public CustomProperty this[int index]
    {
      get { return (CustomProperty)base.List[index]; }
    }

    #region ICustomTypeDescriptor Members
    public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      // A new collection is built on each call, so changes to Visible show up the next time the
      // grid asks.
      PropertyDescriptorCollection props = new PropertyDescriptorCollection(null);
      foreach (CustomProperty prop in base.List)
      {
        if (prop.Visible)
        {
          // A foreach variable cannot be passed by ref, so it is copied to a local first.
          CustomProperty property = prop;
          props.Add(new CustomPropertyDescriptor(ref property, attributes));
        }
      }
      return props;
    }

    public PropertyDescriptorCollection GetProperties()
    {
      // No attribute filter means an empty array is passed to each descriptor.
      return GetProperties(new Attribute[0]);
    }

    public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
    public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
    public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
    public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
    public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
    public PropertyDescriptor GetDefaultProperty() { return TypeDescriptor.GetDefaultProperty(this, true); }
    public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
    public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
    public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
    /// <summary>
    /// The collection itself owns every descriptor it returns.
    /// </summary>
    public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
    #endregion
  }
}
