/*
 * Keeps the associated data grid's column widths matched to those of a bound main data grid. It
 * tracks main-grid columns whose Header is a control and listens to each header's property
 * changes. When a header's Bounds changes, each associated column up to the shorter column count
 * takes the width of the main-grid column at the same index. The tracked list follows the main
 * grid's Columns change notifications and is emptied on detach.
 */
using System.Collections.Specialized;

namespace AvaloniaControls11.Behaviour;

public class DataGridColumnWidthChangedUpdateDependentDataGridColumnWidthBehaviour : Avalonia.Xaml.Interactivity.Behavior<DataGrid>
{
	/// <summary>
	/// Main-grid columns whose control header currently has the handler attached. It is checked so
	/// that no column is subscribed twice.
	/// </summary>
	private readonly IList<DataGridColumn> _columns;

	public static readonly StyledProperty<DataGrid?> MainDataGridProperty = AvaloniaProperty.Register<DataGridColumnWidthChangedUpdateDependentDataGridColumnWidthBehaviour, DataGrid?>("MainDataGrid", (DataGrid?)null, false, BindingMode.OneWay);

	public DataGridColumnWidthChangedUpdateDependentDataGridColumnWidthBehaviour()
	{
		_columns = new List<DataGridColumn>();
	}

	static DataGridColumnWidthChangedUpdateDependentDataGridColumnWidthBehaviour()
	{
		MainDataGridProperty.Changed.Subscribe(e => ((DataGridColumnWidthChangedUpdateDependentDataGridColumnWidthBehaviour)e.Sender).OnBindingValueChanged());
	}

	public DataGrid? MainDataGrid
	{
		get
		{
			return GetValue(MainDataGridProperty);
		}
		set
		{
			SetValue(MainDataGridProperty, value);
		}
	}

	protected override void OnAttached()
	{
		// If MainDataGrid is still null here, tracking starts only when the property changes and
		// OnBindingValueChanged runs.
		if (base.AssociatedObject != null && MainDataGrid != null)
		{
			MainDataGrid.Columns.CollectionChanged += MainDataGridColumns_CollectionChanged;
			AddExistingColumns(MainDataGrid);
		}
		base.OnAttached();
	}

	protected override void OnDetaching()
	{
		if (base.AssociatedObject != null && MainDataGrid != null)
		{
			MainDataGrid.Columns.CollectionChanged -= MainDataGridColumns_CollectionChanged;
			for (int i = _columns.Count - 1; i >= 0; i--)
			{
				RemoveColumn(_columns[i]);
			}
		}
		base.OnDetaching();
	}

	private void OnBindingValueChanged()
	{
		if (base.AssociatedObject != null && MainDataGrid != null)
		{
			// Removing the handler before adding it keeps a single subscription when this runs
			// again for the same grid, and AddExistingColumns skips columns that are already
			// tracked.
			MainDataGrid.Columns.CollectionChanged -= MainDataGridColumns_CollectionChanged;
			MainDataGrid.Columns.CollectionChanged += MainDataGridColumns_CollectionChanged;
			AddExistingColumns(MainDataGrid);
		}
	}

	private void AddExistingColumns(DataGrid mainDataGrid)
	{
		foreach (DataGridColumn column in mainDataGrid.Columns)
		{
			if (!_columns.Contains(column))
			{
				AddColumn(column);
			}
		}
	}

	private void MainDataGridColumns_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
	{
		switch (e.Action)
		{
			case NotifyCollectionChangedAction.Add:
				{
					if (e.NewItems == null)
					{
						break;
					}
					foreach (DataGridColumn newItem in e.NewItems)
					{
						AddColumn(newItem);
					}
					break;
				}
			case NotifyCollectionChangedAction.Remove:
				{
					if (e.OldItems == null)
					{
						break;
					}
					foreach (DataGridColumn oldItem in e.OldItems)
					{
						RemoveColumn(oldItem);
					}
					break;
				}
			case NotifyCollectionChangedAction.Reset:
				{
					// Iterates backwards because RemoveColumn shrinks _columns. A Reset releases
					// every tracked column.
					for (int i = _columns.Count - 1; i >= 0; i--)
					{
						RemoveColumn(_columns[i]);
					}
					break;
				}
		}
	}

	/// <summary>
	/// Columns whose header is not a control, such as a plain string, are never tracked, so
	/// resizing them triggers no sync.
	/// </summary>
	private void AddColumn(DataGridColumn column)
	{
		IControl? header = column.Header as IControl;
		if (header != null)
		{
			_columns.Add(column);
			header.PropertyChanged += DataGridColumnHeader_PropertyChanged;
		}
	}

	private void RemoveColumn(DataGridColumn column)
	{
		IControl? header = column.Header as IControl;
		if (header != null)
		{
			_columns.Remove(column);
			header.PropertyChanged -= DataGridColumnHeader_PropertyChanged;
		}
	}

	private void DataGridColumnHeader_PropertyChanged(object? sender, AvaloniaPropertyChangedEventArgs e)
	{
		if (base.AssociatedObject != null && e.Property.Name == "Bounds")
		{
			// Example: with 3 associated columns and 5 main columns, only indices 0 to 2 are set,
			// each to an absolute width equal to the main column's ActualWidth.
			for (int i = 0; i < base.AssociatedObject.Columns.Count && i < MainDataGrid!.Columns.Count; i++)
			{
				base.AssociatedObject.Columns[i].Width = new DataGridLength(MainDataGrid.Columns[i].ActualWidth);
			}
		}
	}
}
