/*
 * Converts a scene group name string into its Group enum value.
 */
using UnityEngine;

public class cSceneGroup : MonoBehaviour
{
    public enum Group
    {
        Navigation,
        Common,
        Doll,
        Gacha,
        Home,
        Mission,
        Shop,
        Training,
        Friend,
        VS,
        Event,
        None,
    }
    /// <summary>
    /// Compares each value's name exactly and case-sensitively, so "home" or null matches nothing.
    /// </summary>
    public static Group GetGroup(string groupStr)
    {
        System.Array groups = System.Enum.GetValues(typeof(Group));
        foreach (Group group in groups)
        {
            if (group.ToString() == groupStr)
            {
                return group;
            }
        }
        // Unmatched input falls back to Navigation rather than None.
        return Group.Navigation;
    }
}
