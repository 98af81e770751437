/*
 * Builds level-to-experience tables from a server result and answers level and experience lookups.
 * initCatExpData groups the "allExpData" rows by rarity into one table per rarity, and copies
 * "itemExpData" by position into the static ITEM_EXP_VALUE. getLv and getExp read those tables, so
 * initCatExpData must run first.
 */
using System.Collections.Generic;

public class DB_CAT_EXP_DATA
{
    //種族レアリティ
    public int cat_rarity;
    //該当レアリティの「LVを引くと必要経験値が帰ってくるテーブル」
    //key : unit lv, value : next lv exp
    public Dictionary<int, int> exp_table;
}

public class CatExpTableData : LoadDataBase<CatExpTableData>
{
    //経験値換算用テーブル
    public static Dictionary<int, int> ITEM_EXP_VALUE;
    //経験値Value取得用テーブル
    public Dictionary<int, DB_CAT_EXP_DATA> catExpData;

    public CatExpTableData()
    {
    }

    public void initCatExpData( DBResult res )
    {
        catExpData = new Dictionary<int, DB_CAT_EXP_DATA>();

        List<object> expList = (List<object>)res[ "allExpData" ];

        foreach(Dictionary<string, object> data in expList)
        {
            DB_CAT_EXP_DATA catExpDictUnit = new DB_CAT_EXP_DATA();
            catExpDictUnit.cat_rarity = int.Parse( data[ "cat_rarity" ].ToString() );

            // The first row for a rarity creates its table, and later rows add to it. A level
            // repeated within one rarity makes Dictionary.Add throw.
            if( !this.catExpData.ContainsKey( catExpDictUnit.cat_rarity ) )
            {
                //cat_table用のテーブルに新たにデータを追加
                catExpDictUnit.exp_table = new Dictionary<int, int>();
                catExpDictUnit.exp_table.Add( int.Parse( data[ "cat_lv" ].ToString() ), int.Parse( data[ "cat_next_exp" ].ToString() ) );
                this.catExpData[ catExpDictUnit.cat_rarity ] = catExpDictUnit;
            }
            else 
            {
                this.catExpData[ catExpDictUnit.cat_rarity ].exp_table.Add( int.Parse( data[ "cat_lv" ].ToString() ), int.Parse( data[ "cat_next_exp" ].ToString() ) );
            }
            
            catExpDictUnit = null;
        }

        List<object> itemList = (List<object>)res[ "itemExpData" ];

        ITEM_EXP_VALUE = new Dictionary<int, int>();
        for (int i = 0; i < itemList.Count; i++)
        {
            // Keys are list positions, so the first item value sits under key 0.
            ITEM_EXP_VALUE.Add(i, int.Parse(itemList[i].ToString()));
        }

    }

    //ねこのレアリティ、現在経験値から、ねこのレベルを算出
    public int getLv( RarityConst rarity, int exp )
    {
        // Assumes every level from 1 to Count is present. With the table {1:100, 2:250, 3:450}:
        // exp 50 stops at level 1 and returns 0, exp 120 stops at level 2 and returns 1, and exp
        // 500 passes every level and returns 3.
        var table = this.catExpData[(int)rarity].exp_table;
        int listSize = table.Count;

        for( int i = 1; i < listSize + 1; ++i )
        {
            if( table[i] > exp )
            {
                return ( i - 1 );
            }
        }

        return listSize;
    }
    
    //ねこのレアリティと、ねこのレベルから、テーブルの経験値を取得
    public int getExp( RarityConst rarity, int lv )
    {
        // Throws if the rarity or the level has no entry.
        return this.catExpData[(int)rarity].exp_table[lv];
    }

}
