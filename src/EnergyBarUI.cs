/*
 * Updates the player's energy bar image. The cell fill shows energy as a fraction of the maximum,
 * and the cell and highlight sprites switch together between grey, red and green skins.
 * currentColor records the active skin for callers, who either name a colour or step through the
 * cycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyBarUI : MonoBehaviour
{
  public Sprite greyCells, greyHighlights, redCells, redHighlights, greenCells, greenHighlights;
  public Image cells, highlights, warpMeter, upgradeMeter;
  public Text livesMeter;

  private float maxFullness = 1;
  private string currentColor = "grey";

  public void UpdateEnergyBar(float energy, float maxEnergy) {
    // For example, 30 energy out of 120 fills a quarter of the bar.
    cells.fillAmount = energy / maxEnergy;
  }

  public string ChangeEnergyBarTo(float energy, float maxEnergy, string switchTo) {
    UpdateEnergyBar(energy, maxEnergy);

    // An unknown name leaves the sprites and currentColor as they were, though the fill still
    // updates.
    switch (switchTo)
    {
      case "red":
        cells.sprite = redCells;
        highlights.sprite = redHighlights;
        currentColor = "red";
        break;
      case "grey":
        cells.sprite = greyCells;
        highlights.sprite = greyHighlights;
        currentColor = "grey";
        break;
      case "green":
        cells.sprite = greenCells;
        highlights.sprite = greenHighlights;
        currentColor = "green";
        break;
    }

    return currentColor;
  }

  public string ChangeEnergyBar(float energy, float maxEnergy, string color)
  {
    UpdateEnergyBar(energy, maxEnergy);

    // Advances from the given colour to the next in the cycle grey, green, red, grey, so passing
    // grey applies the green skin. The color argument is the current colour, not the target.
    switch (color)
    {
      case "red":
        cells.sprite = greyCells;
        highlights.sprite = greyHighlights;
        currentColor = "grey";
        break;
      case "grey":
        cells.sprite = greenCells;
        highlights.sprite = greenHighlights;
        currentColor = "green";
        break;
      case "green":
        cells.sprite = redCells;
        highlights.sprite = redHighlights;
        currentColor = "red";
        break;
    }

    return currentColor;
  }

  public void UpdateUpgradeMeter(int currentUpgadePoints, int currentLevel, int[] levels) {
    switch (currentLevel)
    {
      case 0:
        break;
      case 1:
        int target1 = levels[currentLevel];
        break;
      case 2:
        int target2 = levels[currentLevel];
        break;
      case 3:
        int target3 = levels[currentLevel];
        break;
      case 4:
        int target4 = levels[currentLevel];
        break;
    }

  }

  public void UpdateUpgradeMeter(int currentUpgadePoints, int currentLevel) {
    switch (currentLevel)
    {
      case 0:
        break;
      case 1:
        break;
      case 2:
        break;
      case 3:
        break;
      case 4:
        break;
    }
  }

  /// <summary>
  /// Stays grey until one of the change methods sets another skin.
  /// </summary>
  public string GetCurrentColor() {
    return currentColor;
  }
}
