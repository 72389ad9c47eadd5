using System.Collections.Generic;
using Talvenia.Messages;

public class CommunicateeComparer : IEqualityComparer<Communicatee>
{
    public bool Equals(Communicatee p1, Communicatee p2)
    {
        //Check whether the compared objects reference the same data.
        if (p1.UserID == p2.UserID)
        {
            return true;
        }

        return false;
    }

    // If Equals() returns true for a pair of objects
    // then GetHashCode() must return the same value for these objects.

    public int GetHashCode(Communicatee communicatee)
    {
        return communicatee.UserID.GetHashCode();
    }
}
