/*
 * Maps rows of the rules table, keyed by id, with RepeatCount stored in the repeat column.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Foundation.Vpn.VelbeLor.Database
{
    [Table("rules")]
    public class Rule
    {
        [Column("id")]
        [Key]
        public int Id { get; set; }

        [Column("repeat")]
        public int RepeatCount { get; set; }
    }
}
