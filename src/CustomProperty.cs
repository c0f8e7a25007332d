/*
 * Holds one property's name, category, description, type, visibility, read-only flag and optional
 * converter and editor, all fixed when it is built. Only Value can change afterwards.
 * CustomPropertyDescriptor reads these getters to present the property.
 */
using System;

namespace ESRI.ArcGIS.JTXExt
{
	public class CustomProperty
	{
		private string sName = string.Empty;
		private string sCategory = string.Empty;
		private string sDescription = string.Empty;
		/// <summary>
		/// The constructor always overwrites these defaults, so they never show.
		/// </summary>
		private bool bVisible = true;
		private bool bReadOnly;
		private object objValue;
		/// <summary>
		/// May be null. The descriptor then falls back to the base converter.
		/// </summary>
		private System.ComponentModel.TypeConverter typeConverter;
		private System.Drawing.Design.UITypeEditor uiTypeEditor;
		private Type type;

		public CustomProperty(
			string sName, string sCategory, string sDescription,
			object value, Type type, bool bReadOnly, bool bVisible,
			System.ComponentModel.TypeConverter converter,System.Drawing.Design.UITypeEditor uiEditor)
		{
			this.sName = sName;
			this.sCategory = sCategory;
			this.sDescription = sDescription;
			this.objValue = value;
			this.type = type;
			this.bReadOnly = bReadOnly;
			this.bVisible = bVisible;
			this.typeConverter = converter;
			this.uiTypeEditor = uiEditor;
		}

		public Type Type
		{
			get
			{
				return type;
			}
		}
		
    public System.ComponentModel.TypeConverter TypeConverter
		{
			get
			{
				return typeConverter;
			}
		}

		public System.Drawing.Design.UITypeEditor UiTypeEditor
		{
			get
			{
				return uiTypeEditor;
			}
		}
	
		public bool ReadOnly
		{
			get
			{
				return bReadOnly;
			}
		}
		
		public string Name
		{
			get
			{
				return sName;
			}
		}

		public string Category
		{
			get
			{
				return sCategory;
			}
		}

		public string Description
		{
			get
			{
				return sDescription;
			}
		}

		public bool Visible
		{
			get
			{
				return bVisible;
			}
		}
		
		/// <summary>
		/// Writes from the descriptor's SetValue land here, so an edit changes this object itself.
		/// </summary>
		public object Value
		{
			set
			{
				objValue = value;
			}
			get
			{
				return objValue;
			}
		}
	}
}
