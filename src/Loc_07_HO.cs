/*
 * Hidden-object scene for Loc_07. After the base setup it attaches an empty OnPick handler to each
 * non-null item.
 */
using UnityEngine;

public class Loc_07_HO : HODefault
{
    public override void Start()
    {
        base.Start();
        foreach (HOItemDefault item in this.HoItems)
        {
            if (item != null)
            {
                item.OnPick += delegate
                {
                };
            }
        }
    }
}
