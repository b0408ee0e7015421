// Creates the blob container in the local Azure Storage emulator (Azurite) with its well-known
// development account, signing the request with SharedKey (node built-ins only).
//   node tools/azurite-container.js [container]        creates the container (default: horeca)
//   node tools/azurite-container.js [container] --sas  also prints an AzureSASConnectionString
//                                                       with a container SAS valid for one day
const crypto = require('crypto');
const http = require('http');

const account = 'devstoreaccount1';
const key = Buffer.from('Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==', 'base64');
const host = process.env.AZURITE_HOST || '127.0.0.1';
const port = Number(process.env.AZURITE_PORT || 10000);
const args = process.argv.slice(2);
const container = args.find(a => !a.startsWith('--')) || 'horeca';
const version = '2021-08-06';

const sign = text => crypto.createHmac('sha256', key).update(text, 'utf8').digest('base64');

function createContainer() {
  const path = `/${account}/${container}`;
  const date = new Date().toUTCString();
  const toSign = ['PUT', '', '', '', '', '', '', '', '', '', '', '',
    `x-ms-date:${date}`, `x-ms-version:${version}`, `/${account}${path}`, 'restype:container'].join('\n');
  const headers = { 'x-ms-date': date, 'x-ms-version': version, 'Authorization': `SharedKey ${account}:${sign(toSign)}` };
  return new Promise((resolve, reject) => {
    const req = http.request({ host, port, method: 'PUT', path: `${path}?restype=container`, headers }, res => {
      res.resume();
      // 409: the container is there already.
      if (res.statusCode === 201 || res.statusCode === 409) resolve(res.statusCode);
      else reject(new Error(`Create container: HTTP ${res.statusCode}`));
    });
    req.on('error', reject);
    req.end();
  });
}

function containerSas() {
  const expiry = new Date(Date.now() + 24 * 3600 * 1000).toISOString().replace(/\.\d+Z$/, 'Z');
  const permissions = 'racwdl';
  // Service SAS string to sign: sp, st, se, resource, si, sip, spr, sv, sr, snapshot, ses, rscc, rscd, rsce, rscl, rsct.
  const toSign = [permissions, '', expiry, `/blob/${account}/${container}`, '', '', 'http', version, 'c', '', '', '', '', '', '', ''].join('\n');
  const sas = new URLSearchParams({ sv: version, spr: 'http', se: expiry, sr: 'c', sp: permissions, sig: sign(toSign) });
  return `BlobEndpoint=http://${host}:${port}/${account}/;SharedAccessSignature=${sas.toString()}`;
}

createContainer()
  .then(status => {
    console.error(`container "${container}": ${status === 201 ? 'created' : 'already there'}`);
    if (args.includes('--sas')) console.log(containerSas());
  })
  .catch(err => { console.error(err.message); process.exit(1); });
