/*
 * When attached, selects the tree view's first item if nothing is selected, then awaits the item
 * container for the selection and focuses it. If there is no selection or no container is found,
 * it focuses the tree view itself with directional navigation.
 */
using AvaloniaControls11.Extensions;

namespace AvaloniaControls11.Behaviour;

public class AttachedToVisuaTreeSetFocusToSelectedTreeViewNodeBehaviour : Avalonia.Xaml.Interactivity.Behavior<TreeView>
{
	protected override async void OnAttached()
	{
		if (base.AssociatedObject != null)
		{
			// The count check stops GetElement from asking for index 0 of an empty item list.
			if (base.AssociatedObject.SelectedItem == null && base.AssociatedObject.Items != null && IEnumerableExtensions.Count(base.AssociatedObject.Items) > 0)
			{
				base.AssociatedObject.SelectedItem = IEnumerableExtensions.GetElement<object>(base.AssociatedObject.Items, 0);
			}
			if (base.AssociatedObject.SelectedItem != null)
			{
				TreeViewItem? treeViewItem = await TreeViewExtensions.GetTreeViewNode(base.AssociatedObject, base.AssociatedObject.SelectedItem);
				if (treeViewItem != null)
				{
					treeViewItem.Focus();
				}
				else
				{
					base.AssociatedObject.Focus(NavigationMethod.Directional, KeyModifiers.None);
				}
			}
			else
			{
				base.AssociatedObject.Focus(NavigationMethod.Directional, KeyModifiers.None);
			}
		}
		base.OnAttached();
	}
}
