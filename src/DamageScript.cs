/*
 * Shows a floating damage number on the IMGUI layer at a world point, with an image for a moment,
 * then destroys its own object. Nothing draws until ParseValues supplies the value, screen
 * position and image size. From then on, OnGUI advances a timer, draws the texture for the first
 * 0.1 seconds and the number until 1 second, and then destroys the object.
 */
using UnityEngine;

public class DamageScript : MonoBehaviour
{
    public Texture2D dmgTex;	//Changes based on weakness or resist
    int dmg;
    Vector3 dmgLocation;
    float imgSize;
    public GUISkin dmgFont;
    float timer;
    bool start,showImage;

    void Awake()
    {
        start = false;
        timer = 0;
        imgSize = 0;
    }

    void OnGUI()
    {
        if (start)
        {
            timer += Time.deltaTime;
            if (showImage)
            {
                // WorldToScreenPoint measures y up from the bottom of the screen while GUI rects
                // measure down from the top, hence Screen.height minus y.
                GUI.DrawTexture(new Rect(dmgLocation.x - (imgSize / 2), Screen.height - dmgLocation.y - (imgSize /2), imgSize, imgSize), dmgTex);
            }
            GUI.skin = dmgFont;
            // Scales 40 points against an 1136-pixel-high screen, so a 568-pixel-high screen gets
            // size 20.
            GUI.skin.label.fontSize = Mathf.CeilToInt((Screen.height/1136f)*40f);
            GUI.Label(new Rect(dmgLocation.x + imgSize,
                               Screen.height - dmgLocation.y - imgSize,
                               imgSize * 2,
                               imgSize * 2),
                                    dmg.ToString());
            if (timer >= 0.1f)
            {
                showImage = false;
            }
            if (timer >= 1)
                Destroy(this.gameObject);
        }
    }

    public void ParseValues(Vector3 location, int damage, GameObject rock)
    {
        dmg = damage;
        dmgLocation = Camera.main.WorldToScreenPoint(location);
        start = true;
        // Image size is a third of the on-screen length of the rock collider's bounds diagonal.
        imgSize = (Camera.main.WorldToScreenPoint(rock.collider.bounds.max) - Camera.main.WorldToScreenPoint(rock.collider.bounds.min)).magnitude/3;
        showImage = true;
    }
}
