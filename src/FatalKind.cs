/*
 * Six fatal kinds, valued zero through five in declaration order.
 */
using UnityEngine;

public enum FatalKind
{
    Boss,
    Skill,
    Slide,
    Black,
    Red,
    Gray,
}
