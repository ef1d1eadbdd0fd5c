/*
 * Saves a PNG screenshot to path when S is pressed, named by the current tick count and scaled up
 * by superSize.
 */
using UnityEngine;

public class Screenshot : MonoBehaviour
{
  public int superSize = 1;
  public string path = @"D:\Screenshots\";

  // Update is called once per frame
  void Update()
  {
    if (Input.GetKeyDown(KeyCode.S))
    {
      Application.CaptureScreenshot(path + System.DateTime.Now.Ticks.ToString() + ".png", superSize);
    }
  }
}
