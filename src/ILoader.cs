/*
 * Both default bodies throw, so a loader overrides only the method it is used through.
 */
using System;
using System.Collections.Generic;

public interface ILoader<T>
{
    List<T> GetList()
    {
        throw new Exception("NOT IMPLEMENT");
    }
    T GetSingle()
    {
        throw new Exception("NOT IMPLEMENT");
    }
}
