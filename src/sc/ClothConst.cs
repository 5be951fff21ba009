/*
 * Declares an empty internal class with no fields, constants or methods.
 */
using UnityEngine;

internal class ClothConst
{
}
