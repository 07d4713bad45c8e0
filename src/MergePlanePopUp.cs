/*
 * After playing the merge sound, fills the merge popup with sprites. The plane at fromIndex goes
 * on the left and right images. The next plane, at fromIndex + 1, goes in the center and, tinted
 * black, on the hide image.
 */
using UnityEngine;
using UnityEngine.UI;
using ZKWCryptoPlayerPrefs;
public class MergePlanePopUp : MonoBehaviour
{
    public Image left;
    public Image right;
    public Image center;
    public Image hide;

    public void ShowMergePlane(int fromIndex)
    {
        SoundManager.instance.Play(SoundManager.Others.MergeNew, 1f);
        left.sprite = GameManager.Instance.data.planesData[fromIndex].activeSprite;
        right.sprite = GameManager.Instance.data.planesData[fromIndex].activeSprite;
        // fromIndex + 1 must be a valid index in planesData, so fromIndex cannot be the last
        // plane.
        hide.sprite = GameManager.Instance.data.planesData[fromIndex+1].activeSprite;
        hide.color = Color.black;
        center.sprite = GameManager.Instance.data.planesData[fromIndex+1].activeSprite;
    }
}
