public enum StageEndState { NotYet, Success, Fail }

/// <summary>
/// HelpItem items fill no ability rows in the popup.
/// </summary>
public enum MainMenuTab { Rifle, Bullet, Gear, HelpItem }

public enum DamageType { }
