/*
 * Checks that setting Name or PatchContent on a PatchGroupRequest keeps the two in step. A null
 * Name lands in the content's Deletes, and a null PatchContent keeps a Name set earlier. CS0618,
 * the obsolete-member warning, is silenced for the file.
 */
using Portal.Requisites;

namespace Portal.Tests;

#pragma warning disable CS0618
public class PatchGroupRequestTests
{
    [Fact]
    public void Null_name_on_a_content_without_deletes_records_the_delete()
    {
        var request = new PatchGroupRequest(Guid.NewGuid(), new PatchContent(new Portal.Requisites.Requisites {{"base/name", "Sales"}, {"base/inn", "123"}}));

        request.Name = null;

        Assert.Equal(["base/name"], request.Content.Deletes);
        Assert.Equal(["base/inn"], request.Content.Updates.Keys);
    }

    [Fact]
    public void Null_content_after_a_name_keeps_the_name()
    {
        var request = new PatchGroupRequest(Guid.NewGuid()) { Name = "Sales" };

        request.PatchContent = null;

        Assert.Equal("Sales", request.Name);
    }
}
