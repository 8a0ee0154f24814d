/*
 * Chooses a data template for each settings list item from its flags, checked in order:
 * navigation, then checkbox, then editable.
 */
using Xamarin.Forms;

using Lanrovel.SmartProductInfo.ViewModels;

namespace Lanrovel.SmartProductInfo.Views
{
	public class SettingsTemplateSelector : DataTemplateSelector
	{
		public DataTemplate EditableFieldTemplate { get; set; }
		public DataTemplate CheckBoxFieldTemplate { get; set; }
		public DataTemplate NavigationFieldTemplate { get; set; }

		public SettingsTemplateSelector()
		{
		}

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			SettingsPageItem newitem = item as SettingsPageItem;

			if (newitem != null)
			{
				// This test runs first, so an item flagged as both navigation and checkbox gets
				// the navigation template.
				if(newitem.IsNavigation)
				{
					return NavigationFieldTemplate;
				}
				else if(newitem.IsCheckbox)
				{
					return CheckBoxFieldTemplate;
				}
				else if(newitem.IsEditable && !newitem.IsCheckbox)
				{
					return EditableFieldTemplate;
				}
			}

			// Reached for items that are not SettingsPageItem and for items with none of the three
			// flags.
			return null;
		}
	}
}
