/*
 * Rebuilds the achievements screen when the scene starts. It clears the container, then adds one
 * prefab entry per achievement with localized text, an icon and a progress score read from
 * Storage. It also returns to the main scene with a button sound.
 */
using UnityEngine.UI;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
	public GameObject achievementPrefab;
	public Sprite gamesSprite, victorySprite;
	public AudioClip audioButton;

	void Start()
	{
		// Removes any children already in the container so only freshly generated entries remain.
		foreach (Transform c in GameObject.Find("AchievementContainer").transform)
		{
			Destroy(c.gameObject);
		}

		foreach (Achievement achievement in Data.achievements)
		{
			// The localized strings may hold a format placeholder that receives the target value.
			string achievementTitle = string.Format(Localize(achievement.title), achievement.value);
			string achievementDesc = string.Format(Localize(achievement.description), achievement.value);

			string score = string.Empty;
			Sprite sprite = null;
			bool completed = false;

			// Types other than games and victory keep progress 0 and a null sprite.
			int progress = 0;

			if (achievement.type == AchievementType.games)
			{
				progress = Storage.GetGames(achievement.mode);
				sprite = gamesSprite;
			}
			else if (achievement.type == AchievementType.victory)
			{
				progress = Storage.GetVictory(achievement.mode);
				sprite = victorySprite;
			}

			// Progress is capped at the target, so 12 games against a value of 10 shows 10/10.
			score = Mathf.Min(progress, achievement.value) + "/" + achievement.value;
			completed = Storage.GetAchievementUnlock(achievement.id);
			CreateAchievement(achievementTitle, achievementDesc, score, sprite, completed);
		}
	}

	void CreateAchievement(string title, string description, string score, Sprite sprite, bool completed)
	{
		GameObject achievementObject = Instantiate(achievementPrefab);
		achievementObject.transform.SetParent(GameObject.Find("AchievementContainer").transform);
		// Resets the scale, which reparenting under a scaled canvas can alter.
		achievementObject.transform.localScale = new Vector3(1, 1, 1);

		achievementObject.transform.Find("Title").GetComponent<Text>().text = title;
		achievementObject.transform.Find("Description").GetComponent<Text>().text = description;
		achievementObject.transform.Find("Score").GetComponent<Text>().text = score;
		achievementObject.transform.Find("Image").GetComponent<Image>().sprite = sprite;

		if (completed)
		{
			achievementObject.transform.Find("Completed").gameObject.SetActive(true);
		}
	}

	string Localize(string str)
	{
		if (LocalizationManager.instance != null)
		{
			return LocalizationManager.instance.Localized(str);
		}

		return str;
	}

	public void LoadMain()
	{
		PlayAudioButton();
		Initiate.Fade("MainScene", Data.color, Data.fadeMultiplier);
	}

	public void PlayAudioButton()
	{
		if (AudioManager.instance != null)
		{
			AudioManager.instance.PlayOneShot(audioButton);
		}
	}
}
