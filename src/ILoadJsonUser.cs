/*
 * Adds nothing to ILoadStreamUser; subclasses supply every abstract member.
 */
using UnityEngine;

public abstract class ILoadJsonUser : ILoadStreamUser
{
}
