using UnityEngine;

/// <summary>
/// A sprite that the ending breaks apart: explode hides the whole sprite and flings its pieces,
/// children with a Rigidbody2D that stay inactive until then.
/// </summary>
public class Explodable : MonoBehaviour
{
    public SpriteRenderer theRenderer;

    public void explode()
    {
        if (!theRenderer)
        {
            theRenderer = GetComponent<SpriteRenderer>();
        }
        theRenderer.enabled = false;

        foreach (Rigidbody2D piece in GetComponentsInChildren<Rigidbody2D>(true))
        {
            piece.gameObject.SetActive(true);
            // The same spread EndingDirector gives its loose pieces.
            piece.AddForce(new Vector2(Random.Range(-40, 40), Random.Range(-10, 0)));
            piece.AddTorque(Random.Range(-100, 100));
        }
    }
}
