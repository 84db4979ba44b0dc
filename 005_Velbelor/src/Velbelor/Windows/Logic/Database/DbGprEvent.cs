/*
 * Entity Framework entity for the gprEvents table, holding an integer key and a raw byte payload.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Velbelor.Windows.Logic.Database
{
    [Table("gprEvents")]
    public class DbGprEvent
    {
        [Key]
        [Column("id")]
        public int Id { get; set; }
        [Column("data")]
        public byte[] Data { get; set; }
    }
}
