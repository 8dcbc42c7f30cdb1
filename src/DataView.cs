/*
 * Holds one model loaded at creation and a change callback. OnChange calls the callback at once
 * with the current data, and later notifications call it again. Delete removes the listener.
 */
using System;

public class DataView<T> : IDataView<T> where T : BaseModel
{
  public DataView(){}
  public Action<T> onChange{get; set;}
  public T data { get; set; }
  public Listener listener { get; set; }
  public void OnChange(Action<T> onChange)
  {
    this.onChange = onChange;
    //first trigger fetch
    onChange(data);
  }
  public string GetDataId()
  {
    return data.GetId();
  }
  public void Delete()
  {
    EventNotifier<DataEvent>.Inst.Delete(listener);
  }
}
