#nullable enable
using System.Collections.Generic;

using Avalonia.Controls;

using BuildingBlocks.Services.DialogBox;

using System.Linq;
using System;

namespace Infrastructure.Extensions
{
	/// <summary>
	/// Static class. Extension methods to operate with IFileFilter
	/// </summary>
	public static class IFileFilterExtensions
	{
		/// <summary>
		/// Converts filter for open or save dialog into matching format
		/// </summary>
		/// <param name="fileFilter">Filter for open or save dialog</param>
		/// <returns>FileDialogFilter</returns>
		[Obsolete]
		public static FileDialogFilter Convert(this IFileFilter fileFilter)
		{
			// Copies the extensions into a new list, so later changes to the source filter are not
			// reflected.
			return new FileDialogFilter { Name = fileFilter.Name, Extensions = fileFilter.Extensions.ToList() };
		}

		/// <summary>
		/// Converts filter for open or save dialog into matching format
		/// </summary>
		/// <param name="fileFilters">Filter for open or save dialog</param>
		/// <returns>IList of FileDialogFilter</returns>
		[Obsolete]
		public static IList<FileDialogFilter> Convert(this IList<IFileFilter> fileFilters)
		{
			IList<FileDialogFilter> newFileFilters = new List<FileDialogFilter>();
			foreach (var filter in fileFilters)
			{
				newFileFilters.Add(filter.Convert());
			}
			return newFileFilters;
		}
	}
}
