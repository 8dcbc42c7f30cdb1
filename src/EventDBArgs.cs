/*
 * Carries a database result code, the affected object and the model type, which BaseCrud.Init
 * filters on.
 */
using System;
using SQLite4Unity3d;

public class EventDBArgs : EventArgs
{
  public EventDBArgs(DbResultCode result, object obj, Type type){
    this.resultCode = result;
    this.obj = obj;
    this.type = type;
  }
  public DbResultCode resultCode { get; set; }
  public object obj { get; set; }
  public Type type { get; set; }
}
