/*
 * Checks the chest table lookup: a null entry does not stop the scan, a match needs the exact
 * case, the earlier of two equal ids wins, and an empty id finds nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CardFightPro.Tests
{
    public class DataBaseTests
    {
        [Fact]
        public void GetValueReturnsTheFirstExactCaseSensitiveMatchAndNullForAnEmptyId()
        {
            CFPTChestsDB table = ScriptableObject.CreateInstance<CFPTChestsDB>();
            CFPTChestData first = new CFPTChestData { Id = "Tutorial01Chest" };
            table.DBValues = new List<CFPTChestData> { null, new CFPTChestData { Id = "tutorial01Chest" }, first, new CFPTChestData { Id = "Tutorial01Chest" } };

            Assert.Same(first, table.GetValue("Tutorial01Chest"));
            Assert.Null(table.GetValue("TUTORIAL01CHEST"));
            Assert.Null(table.GetValue(""));
        }
    }
}
