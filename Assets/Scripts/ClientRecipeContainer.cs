/*
 * Unity component that stores one client recipe element and an integer index for outside code.
 */
using UnityEngine;
public class ClientRecipeContainer : MonoBehaviour {
    private ClientRecipesElement m_recipe_element;
    public ClientRecipesElement recipe_element {
        get {
            return m_recipe_element;
        }
        set {
            m_recipe_element = value;
        }
    }
    public int Index {
        get;
        set;
    }
}
