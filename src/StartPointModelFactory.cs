using UnityEngine;

/// <summary>
/// Registers with empty Prefix and Path and keeps the base LoadModel, which returns null.
/// </summary>
public class StartPointModelFactory : ModelFactory
{
    public StartPointModelFactory()
    {
        
    }

}
