/*
 * Declares an empty class named GameState, with no fields or methods.
 */
using UnityEngine;

public class GameState
{
}
