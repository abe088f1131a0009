using System.Xml.Serialization;

/// <summary>
/// Used for XML serialization. Renaming members changes the saved values.
/// </summary>
[XmlRootAttribute]
public enum DifficultyTypes{
	None,
	Easy,
	Advanced,
	Hard,
	Custom
}

public enum ZoomType{
	None,
	/// <summary>
	/// Underscores are there because identifiers can't start with digits.
	/// </summary>
	_640x480,
	_300x300,
	ZoomTool
}

public enum Magic{
	first,
	second,
	third
}

/// <summary>
/// Состояния инвентарного предмета.
/// </summary>
public enum InventoryItemState {
	/// <summary>
	/// None is the default for an item in none of the states below.
	/// </summary>
	None = 0,
	
	/// <summary>
	/// Предмет находится в руке игрока.
	/// </summary>
	Picked = 1,
	
	/// <summary>
	/// Предмет летит в инвентарь.
	/// </summary>
	Fly = 2,
	
	/// <summary>
	/// Записка открыта.
	/// </summary>
	Opened = 3,
}
