/*
 * Raises the static UIResize event in any frame where the screen size differs from the size
 * recorded at Start or at the last change.
 */
using UnityEngine;

public class UIResizer : MonoBehaviour {

    public static event System.Action UIResize;
    private int width, height;

	void Start () {
        width = Screen.width;
        height = Screen.height;
	}

	void Update () {
        if (width != Screen.width || height != Screen.height)
        {
            width = Screen.width;
            height = Screen.height;
            if (UIResize != null)
                UIResize();
        }
	}
}
