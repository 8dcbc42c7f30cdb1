/*
 * Saved map jump state holding a single active flag, false by default.
 */
using UnityEngine;

public class UserMapJumpData : UserObjectData 
{
    public bool isActive;//사용 금지

    public UserMapJumpData()
    {

    }

}
