/*
 * On click, reveals every object in Active and hides every object in Deactive, either by a
 * one-second alpha fade or by repositioning.
 */
using UnityEngine;

public class NGUIButtonSetActive : MonoBehaviour
{
	public bool AlphaEffect;

	public GameObject[] Active;
	public GameObject[] Deactive;

    void OnClick()
    {

        for (int i = 0; i < Active.Length; i++)
        {
            if (AlphaEffect)
            {
                TweenAlpha.Begin(Active[i], 1f, 1);
            }
            else
            {
                Active[i].transform.localPosition = Vector3.zero;
            }
        }

        for(int i = 0; i<Deactive.Length; i++)
        {
			if (AlphaEffect) {
				TweenAlpha.Begin(Deactive[i], 1f, 0);
			} else {
				// Without the fade, hiding moves the object to 1500 along local x instead of
				// disabling it.
				Deactive[i].transform.localPosition = new Vector3(1500,0,0);
			}
        }

    }
}
