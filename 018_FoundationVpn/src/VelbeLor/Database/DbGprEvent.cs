/*
 * Maps one row of the gprEvents table to an entity with an integer id key and a byte array in the
 * data column.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Foundation.Vpn.VelbeLor.Database
{
    [Table("gprEvents")]
    public class DbGprEvent
    {
        [Key, Column("id")]
        public int Id { get; set; }
        [Column("data")]
        public byte[] Data { get; set; }
    }
}
