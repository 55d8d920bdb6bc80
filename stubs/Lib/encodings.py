# Plain stand-in of the Python standard library's module "encodings", which the host ships beside
# its Python engine (Lib): the engine imports it to look codecs up by name. Written from its caller,
# the script's standard input, a text stream that asks for the incremental decoder of the encoding
# the plug-in sets on it; the codecs are those built into the engine (_codecs).
import _codecs

class CodecInfo(tuple):
    def __new__(cls, encode, decode):
        self = tuple.__new__(cls, (encode, decode, None, None))
        self.decode = decode
        return self

    def incrementaldecoder(self, errors='strict'):
        return IncrementalDecoder(self.decode, errors)

class IncrementalDecoder(object):
    """Keeps the bytes of a character that is not whole yet for the next call."""
    def __init__(self, decode, errors):
        self._decode, self.errors, self.buffer = decode, errors, b''

    def decode(self, input, final=False):
        data = self.buffer + input
        text, consumed = self._decode(data, self.errors, final)
        self.buffer = data[consumed:]
        return text

def search_function(name):
    name = name.lower().replace('-', '_')
    decode = getattr(_codecs, name + '_decode', None)
    if decode is None:
        return None
    return CodecInfo(getattr(_codecs, name + '_encode'), decode)

_codecs.register(search_function)
