/// <summary>DataManager: the characters' interaction motions (INTER_MOTION_STATE -> motion name) the character screens play;
/// the character and skill card books (what each book shows, a row a character or a skill card type).</summary>
public partial class DataManager
{
	// Data/Client/character_interaction_motion__interaction_motion: a row a state (state, motionName).
	private void LoadInteractionMotion()
	{
		_interactionMotionMap.Clear();

		var table = new Aether.Csv.Table("Data/Client/character_interaction_motion__interaction_motion");
		foreach (var record in table.GetRecords())
			_interactionMotionMap[record.GetField("state").Get<int>()] = record.GetField("motionName").Get<string>();
	}

	// Data/Client/book_info__character_book (iteminfo_id, min_grade, max_grade) and
	// Data/Client/book_info__skillcard_book (type, min_level, max_level, drop_class, order, desc_index, desc_link_index).
	private void LoadBookInfo()
	{
		_characterBookInfoList.Clear();
		foreach (var record in new Aether.Csv.Table("Data/Client/book_info__character_book").GetRecords())
			_characterBookInfoList.Add(new CharacterBookInfo { iteminfo_id = record.GetField("iteminfo_id").Get<int>(),
				min_grade = record.GetField("min_grade").Get<int>(), max_grade = record.GetField("max_grade").Get<int>() });

		_skillCardBookInfoList.Clear();
		foreach (var record in new Aether.Csv.Table("Data/Client/book_info__skillcard_book").GetRecords())
			_skillCardBookInfoList.Add(new SkillCardBookInfo { type = record.GetField("type").Get<int>(),
				min_level = record.GetField("min_level").Get<int>(), max_level = record.GetField("max_level").Get<int>(),
				drop_class = record.GetField("drop_class").Get<int>(), order = record.GetField("order").Get<int>(),
				desc_index = record.GetField("desc_index").Get<string>(), desc_link_index = record.GetField("desc_link_index").Get<string>() });
	}
}
