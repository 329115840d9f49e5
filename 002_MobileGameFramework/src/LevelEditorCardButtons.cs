/*
 * Editor button actions that move a placed card. Steps of 0.01 in z bring it forward or back, and
 * steps of 0.5 in x and 0.4 in y move it around the layout. Flip toggles the y rotation between 0
 * and 180 and negates the z tilt. Mirror negates the tilt and the x position, reflecting the card
 * across x = 0.
 */
using UnityEngine;

public class LevelEditorCardButtons : MonoBehaviour {

    public void MoveUp()
    {
        // Lower z is in front, the same 0.01 step LevelBuilder uses between stacked cards.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.01f);
    }

    public void MoveDown()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 0.01f);
    }

    public void Flip()
    {
        // Rounding tolerates float noise in eulerAngles; a y angle that is neither 0 nor 180
        // leaves the card unchanged.
        if (Mathf.Round(transform.eulerAngles.y) == 0)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, 180f, transform.eulerAngles.z * -1);
        }
        else if (Mathf.Round(transform.eulerAngles.y) == 180)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.z * -1);
        }
    }

    public void Left()
    {
        transform.position = new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z);
    }

    public void Right()
    {
        transform.position = new Vector3(transform.position.x + 0.5f, transform.position.y, transform.position.z);
    }

    public void Up()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y + 0.4f, transform.position.z);
    }

    public void Down()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y - 0.4f, transform.position.z);
    }

    public void Mirror()
    {
        // The tilt flips only when y is 0 or 180, but the position below is mirrored in every
        // case.
        if (Mathf.Round(transform.eulerAngles.y) == 0f)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z * -1);
        }
        else if (Mathf.Round(transform.eulerAngles.y) == 180f)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z * -1);
        }
        transform.position = new Vector3(transform.position.x * -1, transform.position.y, transform.position.z);
    }
}
