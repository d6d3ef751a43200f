/*
 * Turns a press and release of the first mouse button into a swipe, measured from the press point
 * as a fraction of the screen size in the static dx and dy. On release, a swipe of more than 5% of
 * the screen whose dy is not negative either calls GM.Inst.AddForce in the "Game" scene or moves
 * the MM bottle shop.
 */
using UnityEngine;

public class Swipe : MonoBehaviour
{
    float mouseCurrX, mousePrevX;
    float mouseCurrY, mousePrevY;
    public static float dx, dy;
    bool isOn;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mouseCurrX = Input.mousePosition.x;
            mousePrevX = mouseCurrX;
            mouseCurrY = Input.mousePosition.y;
            mousePrevY = mouseCurrY;
            isOn = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isOn = false;
            if (Mathf.Abs(dx) > 0.05 || Mathf.Abs(dy) > 0.05)
            {
                if (Mathf.Sign(dy) == 1)
                {
                    if (Application.loadedLevelName == "Game")
                    {
                        if (GM.Inst.canSwipe)
                        {
                            GM.Inst.AddForce();
                            GM.Inst.canSwipe = false;
                        }
                    }
                    else
                    {
                        // A rightward drag (dx > 0) passes false and shows the previous bottle.
                        MM.Inst.SwipeBotlleShop(dx > 0 ? false : true);
                    }                    
                }
            }                     
            dx = 0;
            dy = 0;
        }

        if (isOn)
        {
            // mousePrevX is set only on press, so these are totals since the press; 270 pixels on
            // a 1080-wide screen gives 0.25.
            dx = (Input.mousePosition.x - mousePrevX)/Screen.width;
            dy = (Input.mousePosition.y - mousePrevY)/Screen.height;
        }
    }
}
