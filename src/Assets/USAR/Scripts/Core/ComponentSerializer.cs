/*
 * Contract for offering an untyped data object under a name.
 */
using System;

public interface ComponentSerializer
{
    bool HasData();
    string GetDataName();
    System.Object GetData();
}
