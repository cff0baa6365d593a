/*
 * Forwards Unity's OnBecameVisible and OnBecameInvisible callbacks to subscribers of BecameVisible
 * as true or false; with no subscriber nothing happens.
 */
using System;
using UnityEngine;

public class OnRenderVisible : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer render;
    public MeshRenderer Render { get => render; private set => render = value; }
    public Action<bool> BecameVisible;

    private void OnBecameVisible()
    {
        if (BecameVisible != null)
        {
            BecameVisible(true);
        }
    }

    private void OnBecameInvisible()
    {
        if (BecameVisible != null)
        {
            BecameVisible(false);
        }
    }
}
