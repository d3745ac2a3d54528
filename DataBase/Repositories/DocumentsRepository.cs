/*
 * Stores and queries document rows, each call on its own context that is disposed when the method
 * ends. Adding a document copies its fields plus the owning operation header id. Lookups filter by
 * document type, and a document number leads back to its operation header through the header
 * repository's full query on the same context. Document numbers are strings, so the last-number
 * lookup parses them in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Repositories;
using BuildingBlocks.Repositories.Models;
using DataBase.Entities;
using Microsoft.EntityFrameworkCore;
using Telbebex.CommonLibrary.Enums;

namespace DataBase.Repositories
{
    /// <inheritdoc cref="IDocumentsRepository"/>
    public class DocumentsRepository : AbstractRepository, IDocumentsRepository
    {
        public DocumentsRepository(DbContextOptions<DbContext> options) : base(options)
        {
        }

        /// <inheritdoc/>
        public async Task<int> AddDocumentAsync(IBaseDocument document, int operationHeaderId)
        {
            using var context = CreateContext();
            var entity = new Document
            {
                OperationHeaderId = operationHeaderId,
                DocumentType = document.DocumentType,
                DocumentNumber = document.DocumentNumber,
                DocumentDate = document.DocumentDate,
                SourceDocumentNumber = document.SourceDocumentNumber,
                SourceDocumentDate = document.SourceDocumentDate,
                TaxDate = document.TaxDate,
                DealPlace = document.DealPlace,
                DealDescription = document.DealDescription,
                Note = document.Note,
                RecipientName = document.RecipientName,
                CreatorName = document.CreatorName
            };
            context.Documents.Add(entity);
            await context.SaveChangesAsync();
            return entity.Id;
        }

        /// <inheritdoc/>
        public async Task<IList<IBaseDocument>> GetDocumentsAsync(EDocumentTypes documentType, DateTime from, DateTime to)
        {
            using var context = CreateContext();
            // Both date bounds are inclusive. Rows are read without tracking and exposed through
            // the interface type.
            return (await context.Documents.AsNoTracking()
                .Where(d => d.DocumentType == documentType && d.DocumentDate >= from && d.DocumentDate <= to)
                .OrderBy(d => d.DocumentDate).ThenBy(d => d.DocumentNumber)
                .ToListAsync()).Cast<IBaseDocument>().ToList();
        }

        /// <inheritdoc/>
        public async Task<IBaseOperationHeader> GetDocumentSourceAsync(EDocumentTypes documentType, string documentNumber)
        {
            using var context = CreateContext();
            // The cast to int? makes a missing document give null instead of 0, which the next
            // line turns into a null result.
            int? operationId = await context.Documents
                .Where(d => d.DocumentType == documentType && d.DocumentNumber == documentNumber)
                .Select(d => (int?)d.OperationHeaderId).FirstOrDefaultAsync();
            // The header is loaded on the same context before it is disposed. If several documents
            // share the number, the first one the database returns decides which header is used.
            return operationId is null ? null
                : await OperationHeaderRepository.Full(context).FirstOrDefaultAsync(o => o.Id == operationId);
        }

        /// <inheritdoc/>
        public async Task<long> GetLastDocumentNumberAsync(EDocumentTypes documentType)
        {
            using var context = CreateContext();
            List<string> numbers = await context.Documents.Where(d => d.DocumentType == documentType)
                .Select(d => d.DocumentNumber).ToListAsync();
            // Numbers that do not parse count as 0, and no rows give 0. For "12", "A7" and "30"
            // the result is 30. Every number of the type is loaded to work this out.
            return numbers.Select(n => long.TryParse(n, out long value) ? value : 0).DefaultIfEmpty(0).Max();
        }

        /// <inheritdoc/>
        public async Task<bool> IsExistDocumentNumberAsync(string documentNumber, EDocumentTypes documentType)
        {
            using var context = CreateContext();
            return await context.Documents.AnyAsync(d => d.DocumentType == documentType && d.DocumentNumber == documentNumber);
        }
    }
}
