/*
 * A pool of reusable objects matched by exact runtime type. Fetch removes and returns the first
 * stored object whose type equals the one requested, or creates a new one if none matches. Insert
 * puts objects back at the end.
 */
using System;
using System.Collections.Generic;

namespace NorvoTra.System
{
  public class SmartPool<T> where T : new()
  {
    private List<T> _list;
    public void Clear()
    {
        _list.Clear();
    }

    public int Count
    {
        get
        {
            return _list.Count;
        }
    }

    public SmartPool()
    {
      _list = new List<T>();
    }

    public SmartPool(int size)
    {
      _list = new List<T>(size);
      for (int i = 0; i < size; i++)
        _list.Add(new T());
    }

    public T Fetch(Type objType)
    {
      for (int i = 0; i < _list.Count; i++)
      {
        // The match is exact, so a subclass instance is never returned for a request of its base
        // type.
        if (_list[i].GetType() == objType)
        {
          T item = _list[i];
          _list.RemoveAt(i);
          return item;
        }
      }
      
      return (T)Activator.CreateInstance(objType);
    }

    public void Insert(T item)
    {
      _list.Add(item);
    }
  }
}
