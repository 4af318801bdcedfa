using UnityEngine;

/// <summary>
/// The item bag holding the player-skill buttons. It remembers the skill waiting for its target
/// (selected, cleared when used); each change is logged.
/// </summary>
public class ItemHolderBagButton : MonoBehaviour {
	PlayerSkillBase selected;

	public void skillClicked (PlayerSkillBase skill) {
		selected = skill;
		Debug.Log ("Skill selected: " + skill.name);
	}

	public void skillUsed () {
		Debug.Log ("Skill used: " + (selected != null ? selected.name : "?"));
		selected = null;
	}
}
