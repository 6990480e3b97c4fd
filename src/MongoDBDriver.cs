/*
 * Answers queries over an in-memory list of documents using MongoDB driver projection types.
 * MongoService fills its list with two sample records only when the type parameter is exactly
 * DocumentEntity. MongoClass reads that list and applies an expression-based projection when one
 * is given, otherwise casting whole documents to the return type.
 */
using MongoDB.Driver;

namespace Database.Mongo;

public class DocumentEntity
{
    public string Id { get; set; }
    public string Name { get; set; }
    public int Age { get; set; }
    public string Email { get; set; }
}

public class SelectEntity
{
    public string Name { get; set; }
    public string Email { get; set; }
}

public class MongoClass<TDocumentEntity>
{
    private readonly MongoService<TDocumentEntity> _instance;

    public MongoClass(MongoService<TDocumentEntity> instance)
    {
        _instance = instance;
    }

    public async Task<List<TReturnEntity>> GetMatchesFromFiltersAsync<TSelectEntity, TReturnEntity>(
        ProjectionDefinition<TDocumentEntity, TSelectEntity> select)
    {
        var query = _instance.CollectionDocuments.AsQueryable();
        
        // Only expression-based projections are applied; any other projection kind falls through
        // and is ignored.
        if (select is FindExpressionProjectionDefinition<TDocumentEntity, TSelectEntity> expSelect)
        {
            // Cast runs when ToList enumerates, throwing InvalidCastException if a projected value
            // is not a TReturnEntity.
            return query.Select(expSelect.Expression).Cast<TReturnEntity>().ToList();
        }

        return query.Cast<TReturnEntity>().ToList();
    }
}

public class MongoService<TDocumentEntity>
{
    private List<TDocumentEntity> _dummyData = [];
    public List<TDocumentEntity> CollectionDocuments { get; set; } = [];

    public MongoService()
    {
        InitializeDummyData();
    }

    private void InitializeDummyData()
    {
        // An exact type match is required, so subclasses and other document types start with an
        // empty collection.
        if (typeof(TDocumentEntity) == typeof(DocumentEntity))
        {
            _dummyData = GetDummyDocumentEntities().Cast<TDocumentEntity>().ToList();

            CollectionDocuments.AddRange(_dummyData);
        }
    }

    private List<DocumentEntity> GetDummyDocumentEntities()
    {
        return
        [
            new DocumentEntity
            {
                Id = "1",
                Name = "Alice",
                Age = 30,
                Email = "alice@example.com"
            },
            new DocumentEntity
            {
                Id = "2",
                Name = "Bob",
                Age = 35,
                Email = "bob@example.com"
            }
        ];
    }
}
