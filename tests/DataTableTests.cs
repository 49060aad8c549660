/*
 * Parses each built-in table text with DataTable and checks that every row is as wide as the
 * header and that rows are found by id with the expected raw cell text. Lookups of ids that are
 * missing from a table, or from BlockInstanceDataManager, must give null rather than throw.
 */
using System.Collections.Generic;
using Atlantis;
using Xunit;

public class DataTableTests
{
    /// <summary>
    /// Each table's text is keyed by the names that the theories pass in.
    /// </summary>
    private static readonly Dictionary<string, string> Tables = new Dictionary<string, string>
    {
        { "AvatarItem", new BuildinAvatarItemData().AvatarItemData },
        { "BattleBuff", new BuildinBattleBuffData().BattleBuffData },
        { "BattleSpeObject", new BuildinBattleSpeObjectData().BattleSpeObjectData },
        { "BlockBuff", new BuildinBlockBuffData().BlockBuffData },
        { "BlockCache", new BuildinBlockCacheData().BlockCacheData },
        { "BlockEffect", new BuildinBlockEffectData().BlockEffectData },
        { "BlockExtra", new BuildinBlockExtraData().BlockExtraData },
    };

    [Theory]
    [InlineData("AvatarItem")]
    [InlineData("BattleBuff")]
    [InlineData("BattleSpeObject")]
    [InlineData("BlockBuff")]
    [InlineData("BlockCache")]
    [InlineData("BlockEffect")]
    [InlineData("BlockExtra")]
    public void EveryRowHasTheHeadersColumns(string name)
    {
        DataTable table = new DataTable(Tables[name]);

        // A table with no rows would pass the width loop without checking anything, so at least
        // one row is required.
        Assert.NotEmpty(table.Rows);
        foreach (DataRow row in table.Rows)
        {
            Assert.Equal(table.Header.Count, row.Count);
        }
    }

    [Theory]
    [InlineData("AvatarItem", 190001, "ItemObjName", "moli_c2")]
    [InlineData("BattleBuff", 30005, "value", "0.25\"AtkerAtk\"*")]
    [InlineData("BattleSpeObject", 4, "BlockLimit", "140001\"5|140002\"10")]
    [InlineData("BlockBuff", 700008, "trunto", "700007")]
    [InlineData("BlockCache", 140092, "CachePrefab", "FX_Crystal_Switch")]
    [InlineData("BlockEffect", 50, "消除特效", "FX_MoleNormal_Boom")]
    [InlineData("BlockExtra", 230004, "name", "Block_Belt_Down")]
    public void RowsAreFoundById(string name, int id, string column, string value)
    {
        // The row is indexed by header column name, and the comparison uses the raw cell text, so
        // quotes and separators inside a cell must survive parsing unchanged.
        Assert.Equal(value, new DataTable(Tables[name]).GetRow(id)[column]);
    }

    [Fact]
    public void EffectIdsMissingFromTheTableFindNoRow()
    {
        DataTable table = new DataTable(Tables["BlockEffect"]);

        // Ids 48 and 60 have no row in the effect table, and looking them up gives null.
        Assert.Null(table.GetRow(48));
        Assert.Null(table.GetRow(60));
    }

    [Fact]
    public void DataManagerGivesNullForAMissingId()
    {
        Assert.NotNull(BlockInstanceDataManager.Instance.GetData(140001));
        // Id 140001 has data but 140007 has none, so the manager returns null for it.
        Assert.Null(BlockInstanceDataManager.Instance.GetData(140007));
    }
}
