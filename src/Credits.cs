using UnityEngine;

/// <summary>
/// The credits panel of the story scene (StoryController.story). Nothing calls into it.
/// </summary>
public class Credits : MonoBehaviour
{
}
