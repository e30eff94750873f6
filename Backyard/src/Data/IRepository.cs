  /*
   * Generic data access for reference-type entities. GetAll exposes an IQueryable for composing
   * queries, while writes run asynchronously with optional cancellation. Bulk deletion takes
   * either explicit items or an expression predicate.
   */
  using System.Linq.Expressions;

  namespace Backyard.Data;

  public interface IRepository<TEntity>
  where TEntity : class
  {
    IQueryable<TEntity> GetAll();
    Task AddAsync(TEntity item, CancellationToken cancellationToken = default);
    Task AddAllAsync(IEnumerable<TEntity> entities, CancellationToken cancellationToken = default);
    Task UpdateAsync(TEntity item, CancellationToken cancellationToken = default);
    Task DeleteAsync(TEntity item, CancellationToken cancellationToken = default);
    Task DeleteAllAsync(IEnumerable<TEntity> items, CancellationToken cancellationToken = default);
    Task DeleteAllAsync(Expression<Func<TEntity, bool>> predicate, CancellationToken cancellationToken = default);
  }
