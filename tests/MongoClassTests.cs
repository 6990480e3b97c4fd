/*
 * Checks how the result type of `GetMatchesFromFiltersAsync` follows from the projection it is
 * given, using each service's in-memory `CollectionDocuments`. An expression projection yields one
 * projected item per stored document. Any other projection kind yields the stored documents
 * themselves. An expression result that cannot be cast to the requested result type throws.
 */
using Database.Mongo;
using MongoDB.Driver;
using Xunit;

public class MongoClassTests
{
    /// <summary>
    /// Shared by two tests, so both project the same two fields.
    /// </summary>
    static readonly ProjectionDefinition<DocumentEntity, SelectEntity> Select =
        Builders<DocumentEntity>.Projection.Expression(d => new SelectEntity { Name = d.Name, Email = d.Email });

    [Fact]
    public async Task CollectionHoldsSamplesOnlyForDocumentEntityAndWhatCallersAdd()
    {
        var service = new MongoService<DocumentEntity>();
        service.CollectionDocuments.Add(new DocumentEntity { Id = "3", Name = "Carol" });
        var docs = await new MongoClass<DocumentEntity>(service).GetMatchesFromFiltersAsync<DocumentEntity, DocumentEntity>("{}");

        // Carol was added with only Id and Name set, so Age prints as 0 and the unset Email prints
        // nothing, which leaves the trailing space.
        Assert.Equal(["1 Alice 30 alice@example.com", "2 Bob 35 bob@example.com", "3 Carol 0 "],
            docs.Select(d => $"{d.Id} {d.Name} {d.Age} {d.Email}"));
        // Sample documents exist only for `DocumentEntity`, so a service for another type starts
        // empty.
        Assert.Empty(new MongoService<SelectEntity>().CollectionDocuments);
    }

    [Fact]
    public async Task ExpressionProjectionGivesOneItemPerDocument()
    {
        var mongo = new MongoClass<DocumentEntity>(new MongoService<DocumentEntity>());

        var selected = await mongo.GetMatchesFromFiltersAsync<SelectEntity, SelectEntity>(Select);
        // Asking for object still yields `SelectEntity` instances, since the projection builds
        // them.
        var asObjects = await mongo.GetMatchesFromFiltersAsync<SelectEntity, object>(Select);

        Assert.Equal(["Alice alice@example.com", "Bob bob@example.com"], selected.Select(s => $"{s.Name} {s.Email}"));
        Assert.All(asObjects, o => Assert.IsType<SelectEntity>(o));
    }

    [Fact]
    public async Task OtherProjectionKindGivesWholeDocuments()
    {
        var service = new MongoService<DocumentEntity>();

        // `Assert.Equal` compares the two sequences element by element, in order.
        var docs = await new MongoClass<DocumentEntity>(service).GetMatchesFromFiltersAsync<SelectEntity, DocumentEntity>("{ Name: 1 }");

        Assert.Equal(service.CollectionDocuments, docs);
    }

    [Fact]
    public async Task ExpressionProjectionToUnrelatedReturnTypeThrows()
    {
        var mongo = new MongoClass<DocumentEntity>(new MongoService<DocumentEntity>());

        // Projected `SelectEntity` items cannot be cast to `DocumentEntity`.
        await Assert.ThrowsAsync<InvalidCastException>(() => mongo.GetMatchesFromFiltersAsync<SelectEntity, DocumentEntity>(Select));
    }
}
