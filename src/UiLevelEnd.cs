/*
 * Declares an empty UiInterface subclass that adds no members of its own.
 */
using UnityEngine;

public class UiLevelEnd : UiInterface
{
}
