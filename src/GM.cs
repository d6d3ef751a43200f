using UnityEngine;

public class GM : MonoBehaviour
{
    /// <summary>
    /// Cached on first use; looked up again only if the cached object is gone.
    /// </summary>
    static GM _inst;
    public static GM Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<GM>();
            }
            return _inst;
        }
    }

    [Header("GOs")]
    public Rigidbody2D bottle;

    [Header("Parameters")]
    public float force;

    // Swipe clears it after the first throw.
    public bool canSwipe = true;

    /// <summary>
    /// Throws the bottle along the drag just made; Swipe clears dx and dy after this.
    /// </summary>
    public void AddForce()
    {
        bottle.AddForce(new Vector2(Swipe.dx * force, Swipe.dy * force));
    }
}
