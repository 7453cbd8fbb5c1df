using MessagePack;
using MsgPack;
using Xunit;

public class ObjectPackerTests
{
	[Fact]
	public void MasterData_RoundTripsThroughObjectPacker_KeyedByFieldName()
	{
		var data = new ResponseData_DownloadMasterData();
		data.response_code = 1;
		data.current_master_version = 12;
		data.item = new[] { new ItemMaster { item_id = 501, name = "Potion", num_max = 99 } };
		var packer = new ObjectPacker();

		// As MasterDataManager caches a table: the field's value packed alone, unpacked by the field's type.
		var field = typeof(ResponseData_DownloadMasterData).GetField("item");
		byte[] binary = packer.Pack(field.GetValue(data));
		Assert.Contains("\"item_id\":501", MessagePackSerializer.ConvertToJson(binary));
		var items = (ItemMaster[])packer.Unpack(field.FieldType, binary);
		Assert.Equal("Potion", items[0].name);

		// As the dummy master data is read: the whole reply, with the inherited response_code.
		var whole = packer.Unpack<ResponseData_DownloadMasterData>(packer.Pack(data));
		Assert.Equal(1, whole.response_code);
		Assert.Equal(12, whole.current_master_version);
		Assert.Equal(99, whole.item[0].num_max);
		Assert.Null(whole.constant);
	}
}
