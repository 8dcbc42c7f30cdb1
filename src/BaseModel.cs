/*
 * Root model type; GetId supplies the key for cache and notification lookups.
 */
using System;
using SQLite4Unity3d;
using SQLiteNetExtensions.Attributes;

[Serializable]
public abstract class BaseModel
{
  public virtual string GetId()
  {
    return string.Empty;
  }
}
