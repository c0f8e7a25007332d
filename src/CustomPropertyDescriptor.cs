/*
 * Adapts a CustomProperty to PropertyDescriptor so the property can be shown and edited
 * generically. Every override reads or writes the wrapped CustomProperty and ignores the component
 * argument.
 */
using System;
using System.ComponentModel;

namespace ESRI.ArcGIS.JTXExt
{
    public class CustomPropertyDescriptor : PropertyDescriptor
    {
        private CustomProperty m_Property;
		/// <summary>
		/// The descriptor's name comes from the property's Name.
		/// </summary>
		public CustomPropertyDescriptor(ref CustomProperty myProperty, Attribute[] attrs) : base(
			myProperty.Name, attrs)
		{ 
			m_Property = myProperty;
		}

		#region PropertyDescriptor overrides
		public override bool CanResetValue(object component)
		{
			// Reset is not supported, which matches the empty ResetValue below.
			return false;
		}

		public override Type ComponentType
		{
			get 
			{	
				// No component type is reported, since values never come from the component.
				return null;
			}
		}

		public override object GetValue(object component)
		{
			return m_Property.Value;
		}

		public override string Description
		{
			get 
			{
				return m_Property.Description;
			}
		}

		public override string Category
		{
			get 
			{
				return m_Property.Category;
			}
		}

		public override string DisplayName
		{
			get 
			{
				return m_Property.Name;
			}
		}

		public override bool IsReadOnly
		{
			get 
			{
				return m_Property.ReadOnly;
			}
		}

		public override void ResetValue(object component)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			// Always true, so the value always counts as changed from its default.
			return true;
		}

		public override void SetValue(object component, object value)
		{
			m_Property.Value = value;
		}

		public override Type PropertyType
		{
			get 
			{
				return m_Property.Type;
			}
		}

		public override TypeConverter Converter
		{
			get
			{
				// A null converter on the property falls back to the one the base class picks.
				return m_Property.TypeConverter ?? base.Converter;
			}
		}

		public override object GetEditor(Type editorbaseType)
		{
			// Returns the property's editor whatever base type is asked for, and may return null.
			return m_Property.UiTypeEditor;
		}

		#endregion
    }
}
