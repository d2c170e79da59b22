/*
 * Shows a flags enum as a drop-down checked list in a property grid. The incoming value is
 * converted to the property's enum type, loaded into one list box that is reused across edits, and
 * shown until the drop-down closes. The checked bits are then read back as the new enum value.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace ALSAZO.GUI.DesignTime
{
	public class FlagEnumUIEditor : UITypeEditor
	{
		FlagCheckedListBox m_ListBox;
		
		public FlagEnumUIEditor()
		{
			m_ListBox = new FlagCheckedListBox();
			m_ListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		public override object EditValue(ITypeDescriptorContext context, 
			IServiceProvider provider, object value)
		{
			// get the editor service
			if(context != null && context.Instance != null)
			{
				if(provider != null)
				{
					IWindowsFormsEditorService edsvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if(edsvc != null)
					{
						//must convert from integer to correct enum type....
						this.m_ListBox.Enum = (System.Enum) Convert.ChangeType(value, context.PropertyDescriptor.PropertyType);
						edsvc.DropDownControl(this.m_ListBox);	//this displays the box
						return this.m_ListBox.Enum;			
					}
				}
			}	
			// Without a context instance, a provider or the editor service, the method returns
			// null rather than the incoming value.
			return null;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
	}
}
