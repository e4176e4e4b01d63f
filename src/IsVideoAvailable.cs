/*
 * Makes the attached button start a reward-video flow on GUIManager. IsGift selects the extra-gift
 * video; otherwise IsSkipLevel chooses skip-level over continue-game. The listener is added on
 * enable and removed on disable, and the button is made interactable each time it is enabled.
 */
using UnityEngine.UI;
using UnityEngine;
using MyEnums;

public class IsVideoAvailable : MonoBehaviour
{


	private Image m_Image;
	private Button m_Button;

	public bool IsGift = false;
	public bool IsSkipLevel = false;

	private void OnEnable()
	{
		if (m_Image == null)
		{
			m_Image = GetComponent<Image>();
		}

		if (m_Button == null)
		{
			m_Button = GetComponent<Button>();
		}

		m_Button.interactable = true;

		m_Button.AddListener(onVideoContinueClicked);
	}

	private void OnDisable()
	{
		m_Button.RemoveListener(onVideoContinueClicked);
	}

	private void onVideoContinueClicked()
	{
		if (!IsGift)
		{
			if (IsSkipLevel)
			{
				Singleton<GUIManager>.Instance.SkipLevelUIWithRewardVideo();
			}
			else
			{
				Singleton<GUIManager>.Instance.ContinueGameUIWithRewardVideo();
			}
		}
		else
		{
			Singleton<GUIManager>.Instance.ShowOneMoreGiftRewardVideo();
		}

	}
}
