using UnityEngine;
using UnityEngine.UI;

// Tutorial section to show when a specific section is shown
[System.Serializable]
public class TutorialSection
{
	public GameObject tutorialSection; // The tutorial section itself
	public GameObject block; // The object used for the block
	/// <summary>
	/// The layout of this rect transform is set from containerSize.
	/// </summary>
	public RectTransform textContainerRectTransform; // The rect transform component of the object containing the text
	public Vector2 containerSize; // Size of the container
	public TMPro.TextMeshProUGUI textObject; // Reference to the text container
	/// <summary>
	/// Key used to look up the text, not the text that is shown.
	/// </summary>
	public string textKey; // Key corresponding to the text to show
}
