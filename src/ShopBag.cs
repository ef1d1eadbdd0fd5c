/*
 * Pages through shop bag objects, showing one at a time. ShowNext and ShowPrevious move the index
 * and clamp it to the array. Update shows or hides the paging buttons and an extra bag button.
 */
using UnityEngine;

public class ShopBag : MonoBehaviour
{
  public GameObject[] bags = null;
  private int index = 0;
  public GameObject nextBagButton = null;
  public GameObject prevBagButton = null;
  public GameObject[] buttons = null;
  public GameObject bagNextButton = null;

  private void DeactivateAll()
  {
    for (int i = 0; i < bags.Length; i++)
    {
      bags[i].SetActive(false);
    }
  }

  public void ShowNext()
  {
    index++;
    if (index > bags.Length - 1)
    {
      index = bags.Length - 1;
    }
    DeactivateAll();
    bags[index].SetActive(true);
  }

  public void ShowPrevious()
  {
    index--;
    if (index < 0)
    {
      index = 0;
    }
    DeactivateAll();
    bags[index].SetActive(true);
  }

  /// <summary>
  /// The first test wins when both hold, so with a single bag the next button is hidden and the
  /// previous one is shown. bagNextButton shows only when the saved Bag value is above 0.
  /// </summary>
  void Update()
  {
    if (index >= bags.Length - 1)
    {
      nextBagButton.SetActive(false);
      prevBagButton.SetActive(true);
    }
    else if (index <= 0)
    {
      prevBagButton.SetActive(false);
      nextBagButton.SetActive(true);
    }
    else
    {
      nextBagButton.SetActive(true);
      prevBagButton.SetActive(true);
    }
    
    if(bagNextButton)
    {
      if(PlayerPrefs.GetInt("Bag") > 0)
      {
        bagNextButton.SetActive(true);
      }
      else
      {
        bagNextButton.SetActive(false);
      }
    }
  }
}
