using UnityEngine;

/// <summary>
/// The item bag holding the player-skill buttons. It remembers the skill waiting for its target
/// (selected, cleared when used) and counts the skills used this stage; each change is logged.
/// </summary>
public class ItemHolderBagButton : MonoBehaviour {
	public PlayerSkillBase selected;
	public int usedCount = 0;

	public void skillClicked (PlayerSkillBase skill) {
		selected = skill;
		Debug.Log ("Skill selected: " + skill.name);
	}

	public void skillUsed () {
		usedCount++;
		Debug.Log ("Skill used: " + (selected != null ? selected.name : "?"));
		selected = null;
	}
}
