using System;
using System.Linq;
using Base.Business.Entities;
using Base.Service.Client;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>
    /// The rules of the generic data layer (CSCBase over PostgreSQL) that every job rests on, through real Base
    /// entities in the database that the test command starts (connection string "Welravia" in App.config).
    /// Each test makes its own rows, marked by a fresh email address, and removes them.
    /// </summary>
    [Trait("Project", "P10")]
    public class DataLayerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// address. Every row a test saves carries it, and Dispose finds the rows again by it.
        /// </summary>
        private readonly string m_email = Guid.NewGuid().ToString("N") + "@datalayer.test";
        /// <summary>
        /// Null settings are passed to every Save and Delete call below.
        /// </summary>
        private readonly CEAppSettings m_settings = null;

        /// <summary>Three users sharing this test's email: b, a (deleted), c, in key order.</summary>
        private CEUser[] AddUsers()
        {
            // Saved in the order b, a, c, so key order (b, a, c) differs from name order (a, b,
            // c). The sort and paging tests depend on that difference. The array keeps the save
            // order, so users[2] is "c". Only "a" is saved as deleted.
            return new[] { "b", "a", "c" }
                .Select(name => CSCUser.Instance().Save(m_settings, new CEUser { Username = name + m_email, Email = m_email, FirstName = name, IsDeleted = name == "a" }))
                .ToArray();
        }

        public void Dispose()
        {
            foreach (CEUser user in CSCUser.Instance().GetByForeignKey(-1, null, m_email))
            {
                // Each user's role rows are deleted before the user row itself. In this file only
                // the deep-save test creates role rows.
                CSCUserClassificationPlatformRole.Instance().GetByForeignKey(user.UserID).ForEach(r => CSCUserClassificationPlatformRole.Instance().Delete(m_settings, r));
                CSCTestUser.Instance().Delete(user);
            }
        }

        /// <summary>
        /// The first argument selects on the deleted flag: -1 keeps all rows, 0 only undeleted, 1
        /// only deleted. A null or empty username does not filter, and the username match ignores
        /// case. In Find, the filters come as column/value pairs; a UserID of 0 does not filter, so
        /// all three rows still count.
        /// </summary>
        [Fact]
        public void Filter_AnyValuesDoNotFilter_OthersDo()
        {
            CEUser[] users = AddUsers();

            Assert.Equal(3, CSCUser.Instance().GetByForeignKey(-1, null, m_email, -1).Count);
            Assert.Equal(new[] { "b", "c" }, CSCUser.Instance().GetByForeignKey(0, null, m_email).Select(u => u.FirstName));
            Assert.Equal("a", CSCUser.Instance().GetByForeignKey(1, "", m_email).Single().FirstName);
            Assert.Equal(users[2].UserID, CSCUser.Instance().GetByForeignKey(-1, "c" + m_email, null).Single().UserID);
            Assert.Equal(users[2].UserID, CSCUser.Instance().GetByForeignKey(-1, ("c" + m_email).ToUpperInvariant(), null).Single().UserID);
            Assert.Equal(3, CSCTestUser.Instance().Find(null, true, 0, 0, "UserID", 0, "Email", m_email, "LastName", DBNull.Value).Count);
        }

        [Fact]
        public void Sort_ByTheColumnOfTheEnum_DefaultIsKeyOrder()
        {
            AddUsers();

            // FirstName descending gives c, b, a. With enColUser.None the rows come back in key
            // order b, a, c even though ascending is asked for. The -1 flag keeps deleted "a" in
            // both results.
            Assert.Equal(new[] { "c", "b", "a" }, CSCUser.Instance().GetByForeignKey(-1, null, m_email, -1, enColUser.FirstName, false).Select(u => u.FirstName));
            Assert.Equal(new[] { "b", "a", "c" }, CSCUser.Instance().GetByForeignKey(-1, null, m_email, -1, enColUser.None, true).Select(u => u.FirstName));
        }

        [Fact]
        public void Paging_GivesOnePage_AndTheTotalInNumItems()
        {
            AddUsers();

            // Page size 2 and page 2 over the FirstName-ascending order a, b, c. The first page is
            // a, b, so the second holds only c. NumItems still reports 3, the count before paging.
            CEUsers page = CSCUser.Instance().GetByForeignKey(-1, null, m_email, -1, enColUser.FirstName, true, 2, 2);

            Assert.Equal("c", page.Single().FirstName);
            Assert.Equal(3, page.NumItems);
        }

        [Fact]
        public void Save_InsertsThenUpdates_ReturningTheID()
        {
            // The ID is 0 before the first save and is filled in by the insert.
            CEUser user = CSCUser.Instance().Save(m_settings, new CEUser { Username = "x" + m_email, Email = m_email, FirstName = "x" });
            Assert.True(user.UserID > 0);

            user.FirstName = "y";
            Assert.Equal(user.UserID, CSCUser.Instance().Save(m_settings, user).UserID);
            Assert.Equal("y", CSCUser.Instance().GetByForeignKey(-1, null, m_email).Single().FirstName);
        }

        [Fact]
        public void Delete_RemovesTheRow_Once()
        {
            CEUser user = AddUsers()[0];

            // The second delete of the same item returns false because its row is already gone.
            Assert.True(CSCTestUser.Instance().Delete(user));
            Assert.False(CSCTestUser.Instance().Delete(user));
            Assert.Null(CSCUser.Instance().GetByPrimaryKey(user.UserID));
        }

        [Fact]
        public void DeepSave_SavesChildLists_DeepLoadReadsThem()
        {
            CEUser user = new CEUser { Username = "d" + m_email, Email = m_email, FirstName = "d" };
            user.UserClassificationPlatformRoles = new CEUserClassificationPlatformRoles
            {
                new CEUserClassificationPlatformRole { RoleID = 1, ClassificationID = 2, PlatformID = 3 }
            };
            // The final true makes Save store the child role list along with the user.
            int userID = CSCUser.Instance().Save(m_settings, user, "", true).UserID;

            Assert.Equal(3, CSCUser.Instance().GetByPrimaryKey(userID, true).UserClassificationPlatformRoles.Single().PlatformID);
            // A plain load leaves the child list null, not empty.
            Assert.Null(CSCUser.Instance().GetByPrimaryKey(userID).UserClassificationPlatformRoles);
        }

        /// <summary>The base's own members over the user table, where CSCUser has no plain counterpart.</summary>
        private class CSCTestUser : CSCBase<CSCTestUser, CEUser, CEUsers, enColUser>
        {
            /// <summary>
            /// Passes through to the base's protected query. The filters are pairs of column name
            /// and value.
            /// </summary>
            public CEUsers Find(object sortColumn, bool sortAscending, int pageSize, int pageNum, params object[] filters)
            {
                return GetByForeignKeyBase(sortColumn, sortAscending, pageSize, pageNum, filters);
            }

            public bool Delete(CEUser item)
            {
                return DeleteBase(item);
            }
        }
    }
}
