/*
 * Adds one document to the service's in-memory collection and then reads the collection twice. The
 * first read uses an expression projection and prints name and email pairs. The second read uses a
 * string projection and prints whole documents.
 */
using Database.Mongo;
using MongoDB.Driver;

var service = new MongoService<DocumentEntity>();
service.CollectionDocuments.Add(new DocumentEntity { Id = "3", Name = "Carol", Age = 28, Email = "carol@example.com" });
var mongo = new MongoClass<DocumentEntity>(service);

var selected = await mongo.GetMatchesFromFiltersAsync<SelectEntity, SelectEntity>(
    Builders<DocumentEntity>.Projection.Expression(d => new SelectEntity { Name = d.Name, Email = d.Email }));
foreach (var s in selected)
    Console.WriteLine($"{s.Name} {s.Email}");

// A string projection is not an expression, so whole documents come back whatever the first type
// argument is.
var whole = await mongo.GetMatchesFromFiltersAsync<DocumentEntity, DocumentEntity>("{ Name: 1 }");
foreach (var d in whole)
    Console.WriteLine($"{d.Id} {d.Name} {d.Age} {d.Email}");
