/*
 * Entity for the rules table, with RepeatCount stored in a column named repeat.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Velbelor.Windows.Logic.Database
{
    [Table("rules")]
    public class Rule
    {
        [Key]
        [Column("id")]
        public int Id { get; set; }
        [Column("repeat")]
        public int RepeatCount { get; set; }
    }
}
