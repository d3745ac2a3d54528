using Avalonia.Controls;
using Avalonia.Controls.Templates;

namespace My100R_Avalonia11
{
	/// <summary>
	/// Finds the view of a view model by name: <c>…ViewModels.XViewModel</c> → <c>…Views.XView</c>.
	/// </summary>
	public class ViewLocator : IDataTemplate
	{
		/// <inheritdoc/>
		public Control Build(object data)
		{
			string name = data.GetType().FullName!.Replace("ViewModel", "View");
			Type type = Type.GetType(name);

			// Each view resolves its own view model in its constructor.
			return type is not null ? (Control)Activator.CreateInstance(type)! : new TextBlock { Text = "Not Found: " + name };
		}

		/// <inheritdoc/>
		public bool Match(object data) => data is ReactiveUI.ReactiveObject;
	}
}
