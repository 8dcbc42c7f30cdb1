/*
 * Holds one change callback and its event listener for a table; OnChange replaces any earlier
 * callback, and Delete unregisters the listener.
 */
using SQLite4Unity3d;
using System;

public class TableView<T> : ITableView<T> where T : BaseModel
{
	public Action onChange { get; set; }
	public Listener listener { get; set; }

	public void OnChange (Action onChange)
	{
		this.onChange = onChange;
	}

	public void Delete()
	{
		EventNotifier<DataEvent>.Inst.Delete (listener);
	}
}
