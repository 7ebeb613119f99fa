/*
 * An empty class with no members, so nothing in it reaches native code.
 */
using UnityEngine;

public class GarnorexAuthBinding_iOS 
{
}
