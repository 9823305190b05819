/*
 * Menu page that lists the product's levels by name; a click sets LevelInfo.current, whose start
 * points ChooseStartingPoint lists.
 */
using System.Collections.Generic;

public class ChooseGameMode : ChooseFromList<LevelInfo>
{
    protected override IEnumerable<LevelInfo> Choices { get { return ProductInfo.current.levels; } }
    protected override string Label(LevelInfo level) { return level.name; }
    protected override void Choose(LevelInfo level) { LevelInfo.current = level; }
}
