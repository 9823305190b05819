/*
 * Contract for receiving an untyped data object under a name.
 */
using System;

public interface ComponentPuppet
{
    string GetDataName();
    void PutData(System.Object data);
}
