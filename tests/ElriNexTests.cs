/*
 * Checks that three elriNex classes each fail in their static initializer, with the expiry refusal
 * as the inner message.
 */
using System;
using elriNex;
using Xunit;

namespace FileSearch.Tests
{
    public class ElriNexTests
    {
        internal const string kRefusal = "Sorry,the permit of labrary elriNex has been overdue!";

        [Fact]
        public void EveryClassRefusesAfterExpiry()
        {
            foreach (Action call in new Action[]
            {
                () => cMethods.mCreateDir("unused"),
                () => TextHelper.mUrlEncodeOnce("a b"),
                () => new cXMLHelper(),
            })
            {
                // A failed type initializer surfaces as TypeInitializationException, with the
                // initializer's own exception as InnerException.
                var ex = Assert.Throws<TypeInitializationException>(call);
                Assert.Equal(kRefusal, ex.InnerException.Message);
            }
        }
    }
}
