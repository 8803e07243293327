/*
 * Steps a material's texture offset through four frames every 0.05 seconds while enabled, and
 * stops when disabled.
 */
using UnityEngine;

public class CarTrailFire : MonoBehaviour
{
  public Material animMaterial;

  public GameObject[] PartFire;

  private int index;

  private void OnDisable()
  {
    // Stops the repeating TextureAnimation call, so frames halt while the object is inactive.
    base.CancelInvoke();
  }

  private void OnEnable()
  {
    // Starts at once and repeats every 0.05 seconds, giving twenty frames a second.
    base.InvokeRepeating("TextureAnimation", 0f, 0.05f);
  }

  private void PlayAnimation()
  {
    // Plays the Animation on every object in PartFire.
    for (int i = 0; i < this.PartFire.Length; i++)
    {
      this.PartFire[i].GetComponent<Animation>().Play();
    }
  }

  private void TextureAnimation()
  {
    // The index gives offsets of (0,0), (0.5,0.5), (1,0) and then (1.5,0.5).
    this.animMaterial.mainTextureOffset = new Vector2(0.5f * this.index, 0.5f * (this.index & 1));
    // Wraps the index back to 0 after frame 3, so the four frames loop.
    if (++this.index > 3)
    {
      this.index = 0;
    }
  }
}
